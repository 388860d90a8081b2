using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Markup;
using Fentetia.Interop;
using Fentetia.Pcee.Common.Properties;

namespace Fentetia.Pcee.Common
{
    public static class ProgramHelper
    {
        private const int SupportedGatewayVersion = 1;
        private const String MessageBoxCaption = "Fentetia Home Theater";

        /// <summary>
        /// Makes WPF elements take the current culture for their language.
        /// </summary>
        public static void InitializeCultures()
        {
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
        }

        /// <summary>
        /// Returns the audio service's gateway, or null after showing the error when the service
        /// can't be reached or has another version.
        /// </summary>
        public static IFentetiaGateway InitializeAndVerifyVersion()
        {
            try
            {
                IFentetiaGateway gateway = new FentetiaGateway();
                if (gateway.Version == SupportedGatewayVersion)
                {
                    return gateway;
                }
                ShowError(Resources.IDS_ERROR_03);
            }
            catch (COMException)
            {
                ShowError(Resources.IDS_ERROR_02);
            }
            return null;
        }

        private static void ShowError(String message)
        {
            MessageBox.Show(message, MessageBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
