using System.Windows;
using Manager.Model;

namespace Manager
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var updater = new Updater();
            updater.EndLoad += (sender, code) =>
            {
                // 1 - обновление загружено, пользователь выбрал перезапуск сейчас
                if (code == 1) Dispatcher.Invoke(Shutdown);
            };
            updater.CheckNewVersion();
        }
    }
}
