using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Manager.Model;
using Newtonsoft.Json;

namespace Manager.Tests
{
    /// <summary>
    /// Takes the place of the program's UI thread: a photo load that a view model starts in Run
    /// posts its completion here, and the completion runs in Until, after the call that started
    /// it is over, as WPF's dispatcher runs it.
    /// </summary>
    internal sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _posted = new BlockingCollection<Action>();

        public override void Post(SendOrPostCallback d, object state)
        {
            _posted.Add(() => d(state));
        }

        /// <summary>
        /// The real photo server is far away, but the stand-in answers within a millisecond, and a
        /// load that ends before the view model awaits it is hidden by LoadPhoto's null result. So
        /// the two connections that a host allows are held until the call is over.
        /// </summary>
        public void Run(Action call)
        {
            var held = new[] {Hold(), Hold()};
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                call();
            }
            finally
            {
                SetSynchronizationContext(previous);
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

        public void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && _posted.TryTake(out var posted, (int) Math.Max(0, 10000 - watch.ElapsedMilliseconds)))
                posted();
        }
    }
}
