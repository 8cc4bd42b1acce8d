// Stand-in for ServiceStack.Client's JsonServiceClient, which is not served here.
// It holds only what TrackRepository calls: the constructor and Get<T>.
using System.Net;
using System.Text;

namespace ServiceStack
{
    public class JsonServiceClient
    {
        private readonly string _baseUrl;

        public JsonServiceClient(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        /// <summary>
        /// HTTP GET of baseUrl + relativeUrl. A string is handed back as the body itself,
        /// any other type is read from the body's JSON.
        /// </summary>
        public T Get<T>(string relativeUrl)
        {
            using (var client = new WebClient {Encoding = Encoding.UTF8})
            {
                client.Headers[HttpRequestHeader.Accept] = "application/json";
                var body = client.DownloadString(_baseUrl + relativeUrl);
                return typeof(T) == typeof(string) ? (T) (object) body : body.FromJson<T>();
            }
        }
    }
}
