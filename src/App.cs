using System;
using System.Windows;
using System.Windows.Markup;
using Fentetia.Pcee.Common;
using Fentetia.Pcee.Common.Properties;
using Fentetia.Pcee.MultimediaDevice;
using Fentetia.Interop;

namespace Fentetia.Pcee.Demo
{
    public class App : Application
    {
        private const String EndpointBusName = "HDAUDIO";

        public App()
            : base()
        {
            ProgramHelper.InitializeCultures();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            try
            {
                var busName = new MMDeviceEnumerator().DefaultRenderEndpoint.PropertyStore.EnumeratorName;
                if (!EndpointBusName.Equals(busName, StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show(Fentetia.Pcee.Common.Properties.Resources.IDS_ERROR_06, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    this.Shutdown(6);
                }
            }
            catch
            {
                this.Shutdown(7);
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {

            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            var app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
