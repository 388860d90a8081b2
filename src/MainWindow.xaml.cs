using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Fentetia.Pcee.Common;
using Fentetia.Pcee.Common.Properties;
using Fentetia.Interop;

namespace Fentetia.Pcee.Demo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private const String WindowsMediaPlayerDownloadPage = "http://go.microsoft.com/fwlink/?LinkId=159730";
        private const String ScriptCommandType = "FentetiaDemo";

        private CommandParser parser;
        private IFentetiaGateway gateway;
        private bool isShuttingDown;
        private DispatcherTimer toolbarTimer;
        private bool isShowingMessageBox = false;

        public static readonly DependencyProperty IsStoppedProperty = DependencyProperty.Register(
            "IsStopped",
            typeof(bool),
            typeof(MainWindow),
            new UIPropertyMetadata(true));

        public MainWindow()
        {
            InitializeComponent();
        }

        public bool IsStopped
        {
            get { return (bool)GetValue(IsStoppedProperty); }
            set { SetValue(IsStoppedProperty, value); }
        }

        public String MediaFileName
        {
            get
            {
                return RegistryAccessHelper.GetAppKeyValue<string>("65", DefaultMediaFileName);
            }
        }

        private String DefaultMediaFileName
        {
            get
            {
                return "PCEE4_POS_HT.wmv";
            }
        }


        protected override void OnInitialized(EventArgs e)
        {
            // A null gateway closes the window and skips player setup entirely.
            this.gateway = ProgramHelper.InitializeAndVerifyVersion();
            if (this.gateway == null)
            {
                this.Close();
                return;
            }
            
            // A COM failure here shows the error and exits with code 2 before any playback starts.
            this.ShieldAction(() => this.gateway.ForceRevertFromDemoMode());

            this.parser = new CommandParser(this.gateway);
            base.OnInitialized(e);

            this.demoPlayer.ScriptCommand += this.OnScriptCommand;
            this.demoPlayer.MediaEnded += OnMediaEnded;
            this.demoPlayer.MediaFailed += OnMediaFailed;

            // The 2-second interval is how long the toolbar stays visible after the last mouse
            // move or key press.
            this.toolbarTimer = new DispatcherTimer(
                TimeSpan.FromSeconds(2), DispatcherPriority.Input, this.OnToolbarTimerTick, this.Dispatcher);

            // Work around: The first time the storyboard is called, it's not fluent. After that, it behaves nicely.
            var hideToolbarStoryboard = this.Resources["HideToolbarStoryboard"] as Storyboard;
            hideToolbarStoryboard.Begin();
            hideToolbarStoryboard.Stop();

            var showToolbarStoryboard = this.Resources["ShowToolbarStoryboard"] as Storyboard;
            showToolbarStoryboard.Begin();
            showToolbarStoryboard.Stop();

            // Restart calls Stop first, so demo mode is reverted before the first frame plays.
            this.Restart();
        }

        // Enable the user to see the toolbar when moving the mouse over the window.
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.ShowToolbar();
        }

        // On toolbar timer tick hide it.
        private void OnToolbarTimerTick(object sender, EventArgs e)
        {
            this.HideToolbar();
        }

        // Show toolbar and start timer to hide it after 2 seconds.
        private void ShowToolbar()
        {
            // Stopping the timer first drops any pending hide, so the 2 seconds count from this
            // call.
            this.toolbarTimer.Stop();

            var hideToolbarStoryboard = this.Resources["HideToolbarStoryboard"] as Storyboard;
            hideToolbarStoryboard.Stop();

            var showToolbarStoryboard = this.Resources["ShowToolbarStoryboard"] as Storyboard;
            // Beginning only when not already active keeps repeated mouse moves from restarting
            // the fade-in.
            if (showToolbarStoryboard.GetCurrentState() != ClockState.Active)
            {
                showToolbarStoryboard.Begin();
            }

            // While stopped no timer runs, so the toolbar stays shown until playback restarts.
            if (!this.IsStopped)
            {
                this.toolbarTimer.Start();
            }
        }

        // Hide toolbar.
        private void HideToolbar()
        {
            this.toolbarTimer.Stop();

            var showToolbarStoryboard = this.Resources["ShowToolbarStoryboard"] as Storyboard;
            showToolbarStoryboard.Stop();

            var hideToolbarStoryboard = this.Resources["HideToolbarStoryboard"] as Storyboard;
            hideToolbarStoryboard.Begin();
        }


        private void OnMediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // Look for the known media exception.
            if (null != e.ErrorException && e.ErrorException is InvalidWmpVersionException)
            {
                // Don't show more than one dialog.
                if (!this.isShowingMessageBox)
                {
                    // Placeholder {0} in the resource receives the product name.
                    var mustDownloadMessage = String.Format(CultureInfo.CurrentCulture, Fentetia.Pcee.Common.Properties.Resources.IDS_ERROR_05, "Fentetia Home Theater");
                    var result = this.ShowMessageBox(mustDownloadMessage, MessageBoxButton.OKCancel, MessageBoxImage.Warning);

                    // Launch the Windows Media Player download page if OK.
                    if (result == MessageBoxResult.OK)
                    {
                        // Passing a URL to Process.Start opens it with the default browser.
                        Process.Start(WindowsMediaPlayerDownloadPage);
                    }

                    // Exit with code 5
                    this.Shutdown(5);

                    // We handled the exception.
                    e.Handled = true;
                }
            }
        }

        private void OnMediaEnded(object sender, EventArgs args)
        {
            // IsChecked is a bool?, and null counts as not looping.
            if (this.LoopToggleButton.IsChecked == true)
            {
                this.Restart();
            }
            else
            {
                // Stop playing.
                this.Stop();
            }
        }

        // Called when a script command is executed within the media.
        private void OnScriptCommand(object sender, MediaScriptCommandRoutedEventArgs e)
        {
            // Check for the command type.
            if (e.ParameterType == MainWindow.ScriptCommandType)
            {
                // Parameters of any other type are ignored. GetCommand returns null for text it
                // does not recognise.
                var callback = this.parser.GetCommand(e.ParameterValue);
                if (callback != null)
                {
                    // A COM failure while applying a cue shows the error and exits with code 2.
                    this.ShieldAction(callback);
                }
            }
        }

        // Restart the demo on clicking when stopped.
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // If stopped, restart.
            if (this.IsStopped)
            {
                // A click while stopped only restarts playback; it is marked handled so it goes no
                // further.
                this.Restart();
                e.Handled = true;
            }
            base.OnMouseDown(e);
        }

        // Close the demo on pressing Escape, restart on pressing Space.
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Handle key combination.
            switch (e.Key)
            {
                case Key.Escape:
                    this.Quit();
                    break;

                case Key.Space:
                    this.Restart();
                    break;

                case Key.L:
                    // A null state is treated as unchecked, so the toggle turns looping on.
                    this.LoopToggleButton.IsChecked = !this.LoopToggleButton.IsChecked ?? true;
                    this.ShowToolbar();
                    break;

                default:
                    // Any other key just reveals the toolbar.
                    this.ShowToolbar();
                    break;
            }
        }

        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
        }

        // Close the demo.
        private void Quit()
        {
            this.Stop();
            this.Close();
        }

        // Restart the player.
        private void Restart()
        {
            // Stop reverts demo mode, so each run starts from the user's settings until the
            // video's cues change them again.
            this.Stop();

            // Restart the player at the beginning of the media.
            this.demoPlayer.Position = TimeSpan.Zero;
            this.demoPlayer.Play();
            this.IsStopped = false;
            // IsStopped is already false here, so the toolbar hides and no hide timer is left
            // running.
            this.HideToolbar();
        }

        // Stop the player and restore desktop's state if needed.
        private void Stop()
        {
            // Stop the player.
            this.demoPlayer.Stop();
            // This must be set before ShowToolbar so the hide timer is not started and the toolbar
            // stays visible.
            this.IsStopped = true;

            // Show the toolbar.
            this.ShowToolbar();

            // Revert changes if needed.
            this.ShieldAction(() => this.gateway.RevertFromDemoMode());
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (this.gateway != null)
            {
                // A gateway that is not IDisposable yields null, which using accepts and does not
                // dispose. Revert errors are swallowed because the window is already closing.
                using (this.gateway as IDisposable)
                {
                    // Try to revert.
                    try { this.gateway.RevertFromDemoMode(); }
                    catch { }
                }
                // Clearing the field keeps a second close from reverting or disposing again.
                this.gateway = null;
            }

            // The app uses explicit shutdown mode, so closing this window alone would not end the
            // process.
            this.Shutdown(0);
        }

        private void OnExitButtonClick(object sender, RoutedEventArgs e)
        {
            this.Quit();
        }

        // Shields a given action with error management - communication with ddsvc.
        private void ShieldAction(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (COMException)
            {
                this.ShowMessageBox(Fentetia.Pcee.Common.Properties.Resources.IDS_ERROR_02, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Shutdown(2);
            }
        }

        /// <summary>
        /// Only the first accepted call takes effect. A zero exit code is ignored while a message
        /// box is open.
        /// </summary>
        private void Shutdown(int exitCode)
        {
            // Prevent multiple shutdowns.
            if (this.isShuttingDown)
            {
                return;
            }

            if (!this.isShowingMessageBox || exitCode != 0)
            {
                this.isShuttingDown = true;
                var app = Application.Current;
                if (app != null)
                {
                    app.Shutdown(exitCode);
                }
            }
        }

        /// <summary>
        /// Displays a dialog with a given message box, but keeps the main window and 
        /// demo in the background. 
        /// </summary>
        /// <param name="messageBoxText">The text to display.</param>
        /// <param name="button">The message box buttons.</param>
        /// <param name="icon">The message box icon.</param>
        private MessageBoxResult ShowMessageBox(String messageBoxText,
                                                MessageBoxButton button,
                                                MessageBoxImage icon)
        {
            // Topmost is dropped so the dialog can appear above the full-screen window. It is
            // restored after the dialog returns.
            this.Topmost = false;
            this.isShowingMessageBox = true;

            // Show the message box in a (hidden) separate window so that the demo 
            // remains displayed in the background.
            Window tempWindow = new Window
            {
                Width = 0,
                Height = 0,
                ShowInTaskbar = false,
                WindowStyle = WindowStyle.None,
                Focusable = false,
                ResizeMode = ResizeMode.NoResize
            };

            // We need to call show in order to show the main window.
            tempWindow.Show();

            // Call the message box while tempWindow is the owner.
            var result = MessageBox.Show(tempWindow, 
                                         messageBoxText,
                                         "Fentetia Home Theater",
                                         button,
                                         icon);

            // The owner window is closed once the dialog returns, whatever the result.
            tempWindow.Close();

            this.isShowingMessageBox = false;
            this.Topmost = true;

            return result;
        }
    }
}
