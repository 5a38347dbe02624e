/*
 * WPF application object run by the single-instance host: startup builds the main window, stores
 * the arguments, then shows it, so Args is already set when the window's Loaded handler reads it.
 */
using System.Reflection;
using System.Windows;

namespace ObsaDex.Uploader.Configurator
{
    public class App : Application
    {
        /// <summary>
        /// Static, so MainWindow can read the arguments without holding a reference to App.
        /// </summary>
        public static string[] Args;
        public MainWindow MyWindow { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            var methodInfo = MethodBase.GetCurrentMethod();

            Logger.GetInstance().Log(methodInfo.Name);
            base.OnStartup(e);

            MyWindow = new MainWindow();
            ProcessArgs(e.Args, true);
            MyWindow.Show();
        }

        public void ProcessArgs(string[] args, bool firstInstance)
        {
            var methodInfo = MethodBase.GetCurrentMethod();
            Logger.GetInstance().Log(methodInfo.Name + " firstInstance: " + firstInstance);

            Args = args;
        }
    }
}
