/*
 * Checks an update server for a newer integer version and downloads the update archive.
 * CheckNewVersion compares the number in the server's version file with the AppVersion setting and
 * reports the outcome through EndLoad. The codes are: 0 for no newer version or a failed check, 3
 * when the user declines, 1 when the archive is downloaded and the user chose an automatic
 * restart, and 2 when it is downloaded and installation is put off. A failed download shows a
 * message and raises no event. Both downloaded files go to the current working directory.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;

namespace Manager.Model
{
    public class Updater
    {
        public event EventHandler<int> EndLoad;

        private readonly int _currentVersion;
        private readonly string _server;

        public Updater()
        {
            // int.Parse throws if the setting is missing or not a number, so construction fails.
            _currentVersion = int.Parse(ConfigurationManager.AppSettings["AppVersion"]);
            _server = ConfigurationManager.AppSettings["UpdateServer"];
        }

        public async void CheckNewVersion()
        {
            var newV = await GetCurrentNumberFromServer();
            // For example, current 5 with server 6 leads to the prompt, while a server value of 0
            // from a failed check raises code 0.
            if (newV > _currentVersion)
            {
                var mr = MessageBox.Show("На сервере имеется обновление для этой программы. Загрузить и установить его?", 
                    "Найдено обновление", MessageBoxButton.YesNo, MessageBoxImage.Information);

                if (mr == MessageBoxResult.Yes)
                {
                    LoadNewVersion();
                }
                else
                {
                    EndLoad?.Invoke(this, 3);
                }
            }
            else
            {
                EndLoad?.Invoke(this, 0);
            }
        }

        private void LoadNewVersion()
        {
            Task.Run(() => {
                try
                {
                    var fileName = "master.zip";
                    var repo = "archive/";
                    // Sets TLS 1.2 for the whole process before the download.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                    //загруженяем с сервера последнюю версию
                    var client = new WebClient();

                    // WebClient.DownloadFile replaces any earlier master.zip in the working
                    // directory.
                    client.DownloadFile($"{_server}{repo}{fileName}", fileName);

                    var startMsg = MessageBox.Show("Сейчас программа будет закрыта, чтобы продолжить процесс обновления. " +
                                                          "Потом она будет перезапущена автоматически.\n" +
                                                          "Либо вы можете продолжить работу, тогда обновление устанoвится после закрытия программы. " +
                                                          "Продолжить автоматически?",
                        "Прeдупреждение", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    // Raised on the thread-pool thread that ran the download, so handlers that
                    // touch the UI must marshal back to it.
                    if (startMsg == MessageBoxResult.Yes)
                        EndLoad?.Invoke(this, 1);
                    else EndLoad?.Invoke(this, 2);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Возникла ошибка при попытке загрузить обновление: " + e.Message, "Ошибка",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }

        private Task<int> GetCurrentNumberFromServer()
        {
            return Task.Run(() =>
            {
                var fileName = "version";
                 var repo = "master/";
                //загруженяем файл с номером версии нового обновления
                var client = new WebClient();
                // The same configured base address serves both the archive and the raw version
                // file: only the host text is substituted.
                var url = _server.Replace("github", "raw.githubusercontent");
                try
                {
                    client.DownloadFile($"{url}{repo}{fileName}", fileName);
                }
                catch (WebException)
                {
                    return 0; // сервер обновлений недоступен или файла версии нет - обновление не предлагается
                }

                //возвращаем номер версии загружаемого обновления
                if (!int.TryParse(File.ReadAllLines(fileName).FirstOrDefault(), out int number)) return 0;

                    // An empty file or a first line that is not a number returns 0 before this
                    // point, and 0 is never treated as newer.
                    return number;
            });
        }
    }
}
