// Stand-in for ServiceStack.Client's JsonServiceClient, which is not served here.
// It holds only what TrackRepository calls: the constructor and Get<T> for a string.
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
        /// HTTP GET of baseUrl + relativeUrl, the body handed back as it is (T is string)
        /// </summary>
        public T Get<T>(string relativeUrl)
        {
            using (var client = new WebClient {Encoding = Encoding.UTF8})
            {
                return (T) (object) client.DownloadString(_baseUrl + relativeUrl);
            }
        }
    }
}
