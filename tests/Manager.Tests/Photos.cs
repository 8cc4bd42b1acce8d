using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Threading.Tasks;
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

        /// <summary>
        /// Runs the call while the two connections that a host allows are held at the photo server.
        /// The real server is far away, but the stand-in answers within a millisecond, and a load
        /// that ends before the view model awaits it is hidden by LoadPhoto's null result.
        /// </summary>
        public static void Holding(Action call)
        {
            var held = new[] {Hold(), Hold()};
            try
            {
                call();
            }
            finally
            {
                foreach (var response in held)
                    response.Close();
            }
        }

        private static WebResponse Hold()
        {
            var request = WebRequest.Create(ConfigurationManager.AppSettings["PhotoServer"] + "get.php/");
            request.Method = "POST";
            using (var writer = new StreamWriter(request.GetRequestStream()))
                writer.Write(JsonConvert.SerializeObject(new PhotoDto {Name = "held", Date = "00000000", Type = "held"}));
            return request.GetResponse();
        }

        public static async Task Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
                await Task.Delay(20);
        }
    }
}
