// Stand-in for the servers that Manager talks to: the photo server (PhotoServer), the device
// registry (DeviceServer), the tracking API (TrackServer) and the update server (UpdateServer).
// It listens at the addresses of Manager's App.config and works from the data folder given as
// its argument (photos in photo/, update files in update/) and from tracks.txt beside it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public static class Program
    {
        private static string _data;
        private static List<string[]> _tracks;

        public static void Main(string[] args)
        {
            _data = Path.GetFullPath(args[0]);
            _tracks = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tracks.txt"))
                .Where(x => x.Trim().Length > 0 && !x.StartsWith("#"))
                .Select(x => x.Split(new[] {' ', '\t'}, StringSplitOptions.RemoveEmptyEntries))
                .ToList();
            var handlers = new Dictionary<string, Func<HttpListenerRequest, string, byte[]>>
            {
                [ConfigurationManager.AppSettings["PhotoServer"]] = Photo,
                [ConfigurationManager.AppSettings["DeviceServer"]] = Device,
                [ConfigurationManager.AppSettings["TrackServer"]] = Track,
                [ConfigurationManager.AppSettings["UpdateServer"]] = Update
            };
            var listener = new HttpListener();
            foreach (var prefix in handlers.Keys)
                listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Listening on " + string.Join(" ", handlers.Keys));

            while (true)
            {
                var context = listener.GetContext();
                var response = context.Response;
                try
                {
                    var prefix = handlers.Keys.First(x => context.Request.Url.AbsoluteUri.StartsWith(x));
                    var rest = context.Request.Url.AbsolutePath.Substring(new Uri(prefix).AbsolutePath.Length);
                    var answer = handlers[prefix](context.Request, Uri.UnescapeDataString(rest));
                    if (answer == null)
                        response.StatusCode = 404;
                    else
                        Write(response, answer);
                }
                catch (Exception e)
                {
                    response.StatusCode = 500;
                    Write(response, Text(e.Message));
                }
                response.Close();
            }
        }

        private static void Write(HttpListenerResponse response, byte[] body)
        {
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        private static byte[] Text(string text)
        {
            return text == null ? null : Encoding.UTF8.GetBytes(text);
        }

        /// <summary>
        /// set.php/ stores the photo of PhotoDto's JSON under dir/date/id, get.php/ hands it back
        /// </summary>
        private static byte[] Photo(HttpListenerRequest request, string rest)
        {
            var dto = JObject.Parse(new StreamReader(request.InputStream).ReadToEnd());
            var file = Path.Combine(_data, "photo", (string) dto["dir"], (string) dto["date"], (string) dto["id"]);
            if (rest.StartsWith("set.php"))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, Convert.FromBase64String((string) dto["photo"]));
                return Text("Saved");
            }
            if (!rest.StartsWith("get.php")) return null;
            return Text(File.Exists(file)
                ? new JObject {["photo"] = Convert.ToBase64String(File.ReadAllBytes(file))}.ToString(Formatting.None)
                : "No such file");
        }

        /// <summary>
        /// ?~Plate~=PLATE&amp;**GetDeviceId** answers the device number of the plate
        /// </summary>
        private static byte[] Device(HttpListenerRequest request, string rest)
        {
            var plate = Query(request, "~Plate~");
            return Text(_tracks.Where(x => x[0] == "device" && x[1] == plate).Select(x => x[2]).FirstOrDefault());
        }

        /// <summary>
        /// ?request=abouttrack&amp;serial=S&amp;dateBegin=B&amp;dateEnd=E answers TrackInfo's JSON as a JSON string
        /// </summary>
        private static byte[] Track(HttpListenerRequest request, string rest)
        {
            var serial = Query(request, "serial");
            var begin = DateTime.Parse(Query(request, "dateBegin"));
            var end = DateTime.Parse(Query(request, "dateEnd"));
            bool Within(string[] x) => x[1] == serial && DateTime.Parse(x[2], CultureInfo.InvariantCulture) >= begin &&
                                       DateTime.Parse(x[2], CultureInfo.InvariantCulture) <= end;
            JObject Point(string[] x) => new JObject
            {
                ["Latitude"] = double.Parse(x[3], CultureInfo.InvariantCulture),
                ["Longitude"] = double.Parse(x[4], CultureInfo.InvariantCulture)
            };

            var points = _tracks.Where(x => x[0] == "point" && Within(x)).ToList();
            var distance = points.Zip(points.Skip(1), (a, b) => Distance(Point(a), Point(b))).Sum();
            var info = new JObject
            {
                ["Locations"] = new JArray(points.Select(x => new JObject {["Point"] = Point(x), ["DateTime"] = x[2]})),
                ["Stoppings"] = new JArray(_tracks.Where(x => x[0] == "stop" && Within(x)).Select(x => new JObject
                {
                    ["Position"] = Point(x),
                    ["Begin"] = x[2],
                    ["Time"] = System.Xml.XmlConvert.ToString(TimeSpan.Parse(x[5], CultureInfo.InvariantCulture))
                })),
                ["Distance"] = distance
            };
            return Text(JsonConvert.SerializeObject(info.ToString(Formatting.None)));
        }

        /// <summary>
        /// Kilometres between two points along the Earth's surface
        /// </summary>
        private static double Distance(JObject a, JObject b)
        {
            double Radians(JToken x) => (double) x * Math.PI / 180;
            var dLat = Radians(b["Latitude"]) - Radians(a["Latitude"]);
            var dLon = Radians(b["Longitude"]) - Radians(a["Longitude"]);
            var h = Math.Pow(Math.Sin(dLat / 2), 2) +
                    Math.Cos(Radians(a["Latitude"])) * Math.Cos(Radians(b["Latitude"])) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }

        /// <summary>
        /// The files of the update/ folder, such as master/version and archive/master.zip
        /// </summary>
        private static byte[] Update(HttpListenerRequest request, string rest)
        {
            var file = Path.Combine(_data, "update", rest);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        private static string Query(HttpListenerRequest request, string key)
        {
            return request.Url.Query.TrimStart('?').Split('&')
                .Select(x => x.Split(new[] {'='}, 2))
                .Where(x => x.Length == 2 && Uri.UnescapeDataString(x[0]) == key)
                .Select(x => Uri.UnescapeDataString(x[1].Replace('+', ' ')))
                .FirstOrDefault();
        }
    }
}
