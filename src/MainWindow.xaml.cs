/*
 * Runs the configurator's one job. The window opens in the processing visual state. Once it has
 * loaded, a BackgroundWorker checks that the uploader service is running, validates the
 * command-line argument, sends the team id and endpoint over a named pipe and deletes a per-user
 * output settings file. Exceptions thrown in the worker reach the completion handler as e.Error,
 * which picks the pass or fail visual state. On success the application closes after five seconds;
 * on failure the window waits for the button.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace ObsaDex.Uploader.Configurator
{
    /// <summary>
    /// Each member's Description is the name of a visual state on LayoutRoot, read through
    /// EnumAttributes.GetDescription.
    /// </summary>
    public enum UiState
    {
        [Description("ProcessingState")] ProcessingState,
        [Description("PassState")] PassState,
        [Description("FailState")] FailState
    }

    public partial class MainWindow
    {
        private const double _appShutdownTimerSeconds = 5;

        private readonly string _snagitRelayAccessoryFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaDex", "Snagit",
            "Preferences", "Output", "{094AE5CB-62E5-4845-8ED6-617D9FE893DD}", "RelayOutputSettings.xml");

        public MainWindow()
        {
            // Runs before InitializeComponent so every resource lookup made from here on uses the
            // chosen culture.
            CultureSelector.GetInstance().Apply();
            InitializeComponent();
            System.Windows.VisualStateManager.GoToElementState(
                LayoutRoot,
                EnumAttributes.GetDescription(UiState.ProcessingState),
                true);
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var bw = new BackgroundWorker { WorkerReportsProgress = true };
            bw.DoWork += bw_DoWork;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;

            // App.Args was set before the window was shown, and the completion handler runs back
            // on this UI thread.
            bw.RunWorkerAsync(App.Args);
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            // Returning here ends the work without an error, so the completion handler takes the
            // success branch.
            if (worker == null)
            {
                Logger.GetInstance().Log("ERROR: worker is null.");
                return;
            }

            var target = new UploaderServiceTarget();
            // Each failed check throws and ends the work; the message reaches the completion
            // handler through e.Error and is logged there.
            if (!target.isRunning())
                throw new Exception(String.Format("{0} is not running.", target.ServiceName));

            var parameters = new UploaderParameters(e.Argument);
            // Valid must come first because it loads the parsed values that Send reads.
            if (!parameters.Valid()) throw new Exception("Invalid command line arguments.");
            if (!parameters.Send()) throw new Exception("Failed to send 1 or more parameters.");

            try
            {
                Logger.GetInstance().Log("Attempting to delete Snagit to Relay prefs file " +
                                         _snagitRelayAccessoryFile);
                // File.Delete does not throw when the file is absent, and any other failure is
                // only logged, so this step never makes the run fail.
                File.Delete(_snagitRelayAccessoryFile);
            }
            catch (Exception ex)
            {
                Logger.GetInstance()
                    .Log("ERROR: Failed to delete Snagit to Relay prefs file " + _snagitRelayAccessoryFile);
                Logger.GetInstance().Log(ex.Message);
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var methodInfo = System.Reflection.MethodBase.GetCurrentMethod();
            Logger.GetInstance().Log(methodInfo.Name);

            if (e.Error == null)
            {
                System.Windows.VisualStateManager.GoToElementState(LayoutRoot,
                    EnumAttributes.GetDescription(UiState.PassState), true);
                Logger.GetInstance().Log("Success!");
                // Success. Keep the MainWindow open for a few seconds, then close:
                SetShutdownTimer();
                return;
            }

            // No timer is started here; the window stays open until Button_Click shuts the
            // application down.
            System.Windows.VisualStateManager.GoToElementState(LayoutRoot,
                EnumAttributes.GetDescription(UiState.FailState), true);
            Logger.GetInstance().Log(e.Error.Message);
            Logger.GetInstance().Log("Failed!");
        }

        private void SetShutdownTimer()
        {
            var dispatcherTimer =
                new System.Windows.Threading.DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(_appShutdownTimerSeconds)
                };
            dispatcherTimer.Tick += DispatcherTimer_Tick;
            dispatcherTimer.Start();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        private void Mouse_Down(object sender, System.Windows.RoutedEventArgs e)
        {
            DragMove();
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so it does not tick again while shutdown proceeds.
            var dispatcherTimer = (System.Windows.Threading.DispatcherTimer)sender;
            dispatcherTimer.Stop();
            dispatcherTimer.IsEnabled = false;
            System.Windows.Application.Current.Shutdown();
        }
    }
}
