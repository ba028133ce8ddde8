/*
 * Starts the program: shows the splash screen, which sets SplashScreen.VersionNumber and
 * CIdentifier, then the main window, and closes the splash. Runtime.ProxyHolder.Proxy is the proxy
 * that URLFetcher hands its WebClient: the system's default.
 */
using System.Net;
using System.Windows;

namespace TorpedoUltimate
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            SplashScreen Splash = new SplashScreen();
            Splash.Show();
            MainWindow Main = new MainWindow();
            Main.Show();
            Splash.Close();
        }

        public static class Runtime
        {
            public static class ProxyHolder
            {
                public static IWebProxy Proxy = WebRequest.DefaultWebProxy;
            }
        }
    }
}
