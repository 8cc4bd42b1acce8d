/*
 * Fetches and stores photos on an HTTP server whose base address is the PhotoServer setting. It
 * posts JSON to get.php/ and set.php/ and keeps the downloaded bitmaps in an in-memory cache keyed
 * by type, date and name. LoadPhoto returns a cached bitmap straight away; otherwise it starts a
 * background download, returns null, and later delivers the bitmap through EndLoading together
 * with the requested PhotoType target. Callers must subscribe to EndLoading before calling
 * LoadPhoto. SavePhoto first replaces any cached copy and then uploads, and its task yields the
 * server's response text.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Manager.Model
{
    public class PhotoRepository
    {
        private readonly string _server;

        public event NewPhoto EndLoading;
        public delegate void NewPhoto(Bitmap bmp, PhotoType target);

        public event SavedPhoto EndSave;
        public delegate void SavedPhoto(string result);

        /// <summary>
        /// Cached bitmaps are told apart only by their Tag, which holds the string built by
        /// CacheTag.
        /// </summary>
        private readonly List<Bitmap> _cacheBmp;


        public PhotoRepository()
        {
            _server = ConfigurationManager.AppSettings["PhotoServer"];
            _cacheBmp = new List<Bitmap>();
        }

        public Bitmap LoadPhoto(PhotoSaveParam param)
        {
            try
            {
                // The loop returns the first bitmap whose tag matches, so it acts as a cache
                // lookup.
                foreach (var bmp in _cacheBmp.Where(x => (string) x.Tag == CacheTag(param)))
                {
                    return bmp;
                }
                // The download runs in the background and this method returns null at once. The
                // caller gets the picture only through the EndLoading event.
                LoadFromServer(param);
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// After the await this continues on the caller's synchronization context. Load turns
        /// failures into a 10x10 placeholder, and that placeholder is cached and raised as well. A
        /// later LoadPhoto for the same tag therefore gets the placeholder from the cache without
        /// sending a new request.
        /// </summary>
        private async void LoadFromServer(PhotoSaveParam param)
        {
            var bmp = await Load(param);
            bmp.Tag = CacheTag(param);
            _cacheBmp.Add(bmp);
            EndLoading?.Invoke(bmp, param.Target);
        }

        /// <summary>
        /// Фото в кэше отличается, как и на сервере, типом, датой и именем
        /// </summary>
        private static string CacheTag(PhotoSaveParam param)
        {
            // For example, Type "drivers", Date 18 March 2018 and Name "42" give
            // "drivers/20180318/42".
            return $"{param.Type}/{param.Date:yyyyMMdd}/{param.Name}";
        }

        private Task<Bitmap> Load(PhotoSaveParam param)
        {
            return Task.Run(() =>
            {
                try
                {
                    // The request body is a PhotoDto without Photo. Json.NET honours the
                    // DataMember names, so the keys sent are id, date and dir.
                    var r = (HttpWebRequest)WebRequest.Create(_server + "get.php/");
                    r.ContentType = "application/json";
                    r.Method = "POST";

                    var sw = new StreamWriter(r.GetRequestStream());
                    string json = JsonConvert.SerializeObject(new PhotoDto
                    {
                        Name = param.Name,
                        Date = param.Date.ToString("yyyyMMdd"),
                        Type = param.Type,
                        
                    });
                    sw.Write(json);
                    sw.Flush();
                    sw.Close();

                    var resp = (HttpWebResponse)r.GetResponse();
                    var sr = new StreamReader(resp.GetResponseStream());
                    var resultString = sr.ReadToEnd();
                    resp.Close();
                    // This text check runs before JSON parsing, because a missing-file reply is
                    // not a LoadPhotoDto.
                    if (resultString.Contains("No such file"))
                    {
                        return new Bitmap(10, 10);
                    }

                    var result = JsonConvert.DeserializeObject<LoadPhotoDto>(resultString);
                    return ByteArrayConverter(result.Photo);
                }
                catch
                {
                    // Any failure also yields the 10x10 blank bitmap, so callers cannot tell an
                    // error from a missing photo.
                    return new Bitmap(10, 10);
                }
            });
        }

        public Task<string> SavePhoto(Image photo, PhotoSaveParam param)
        {
            // The list is changed during enumeration, so the break is required: going on to the
            // next item would throw. Only the first match is replaced, with a copy of photo that
            // keeps the same tag.
            foreach (var bitmap in _cacheBmp.Where(x => (string) x.Tag == CacheTag(param)))
            {
                var tag = bitmap.Tag;
                _cacheBmp.Remove(bitmap);
                _cacheBmp.Add(new Bitmap(photo) {Tag = tag});
                break;
            }

            // The upload runs on the thread pool. If nothing was cached for this tag, nothing is
            // added to the cache.
            return Task.Run(() =>
            {
                try
                {
                    var r = (HttpWebRequest) WebRequest.Create(_server+"set.php/");
                    r.ContentType = "application/json";
                    r.Method = "POST";

                    var sw = new StreamWriter(r.GetRequestStream());
                    var json = JsonConvert.SerializeObject(new PhotoDto
                    {
                        Name = param.Name,
                        Date = param.Date.ToString("yyyyMMdd"),
                        Type = param.Type,
                        Photo = ImageToByte(photo)
                    });
                    sw.Write(json);
                    sw.Flush();
                    sw.Close();

                    var resp = (HttpWebResponse) r.GetResponse();
                    var sr = new StreamReader(resp.GetResponseStream());
                    var resultString = sr.ReadToEnd();
                    resp.Close();
                    return resultString;
                }
                catch (Exception ex)
                {
                    // On failure the user sees a message box, EndSave receives the error text, and
                    // the task yields the literal "error".
                    MessageBox.Show("Error: "+ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    EndSave?.Invoke("Error: " + ex.Message);
                    return "error";
                }

            });
        }

        /// <summary>
        /// A null image is replaced by a 1x1 bitmap. The JPEG bytes are produced through a file in
        /// the current working directory, named from the current millisecond plus a random number,
        /// which is read back and then deleted.
        /// </summary>
        private static byte[] ImageToByte(Image img)
        {
            if (img == null)
                img = new Bitmap(1,1);
            var name = DateTime.Now.Millisecond + new Random().Next().ToString() + ".jpg";
            using (var b = new Bitmap(img))
                b.Save(name, ImageFormat.Jpeg);
            var result = File.ReadAllBytes(name);
            File.Delete(name);
            return result;
        }

        private static Bitmap ByteArrayConverter(byte[] bt)
        {
            // GDI+ needs the source stream to stay open for a Bitmap built from it. Copying into a
            // new Bitmap lets both the stream and the first bitmap be disposed.
            using (var ms = new MemoryStream(bt))
            using (var bmp = new Bitmap(ms))
            {
                return new Bitmap(bmp);
            }
        }
    }

    /// <summary>
    /// JSON shape for get and set requests. Date is sent as yyyyMMdd text, and Json.NET writes the
    /// Photo byte array as base64.
    /// </summary>
    [DataContract]
    public class PhotoDto
    {
        [DataMember(Name = "id")]
        public string Name { get; set; }
        [DataMember(Name = "date")]
        public string Date { get; set; }
        [DataMember(Name = "dir")]
        public string Type { get; set; }
        [DataMember(Name = "photo")]
        public byte[] Photo { get; set; }
    }

    [DataContract]
    public class LoadPhotoDto
    {
        [DataMember(Name = "photo")]
        public byte[] Photo { get; set; }
    }

    /// <summary>
    /// Name, Type and Date identify the photo on the server and in the cache. Target is only passed
    /// back through EndLoading.
    /// </summary>
    public class PhotoSaveParam
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public DateTime Date { get; set; }
        public PhotoType Target{ get; set; }
    }
}
