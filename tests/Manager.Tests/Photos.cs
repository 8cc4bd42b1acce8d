using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using Manager.Model;
using Newtonsoft.Json;

namespace Manager.Tests
{
    /// <summary>
    /// Photos that the tests store on the photo server of App.config.
    /// </summary>
    internal static class Photos
    {
        /// <summary>
        /// POSTs PhotoDto's JSON with a width × height picture to set.php.
        /// </summary>
        public static void Store(string name, DateTime date, string dir, int width, int height)
        {
            using (var stream = new MemoryStream())
            using (var client = new WebClient())
            {
                new Bitmap(width, height).Save(stream, ImageFormat.Png);
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.UploadString(ConfigurationManager.AppSettings["PhotoServer"] + "set.php/",
                    JsonConvert.SerializeObject(new PhotoDto
                    {
                        Name = name,
                        Date = date.ToString("yyyyMMdd"),
                        Type = dir,
                        Photo = stream.ToArray()
                    }));
            }
        }
    }
}
