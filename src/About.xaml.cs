/*
 * Shows the About window with the version text, a trial notice driven by MainWindow.GFlagTrial,
 * links opened in the default browser, a right-click that copies the machine id, and an update
 * check. The update check runs on a background thread. That thread waits a second and asks
 * PreFunctions for the site version. It then returns to the UI thread through Dispatcher.Invoke to
 * fill the LBVersionUpdate runs and hide the GifProcessing host.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;
using Microsoft.Win32;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TorpedoUltimate
{
    /// <summary>
    /// Логика взаимодействия для About.xaml
    /// </summary>

    public partial class About : Window
    {
        /// <summary>
        /// One PreFunctions instance serves both the id copy and the update check for the window's
        /// lifetime.
        /// </summary>
        PreFunctions PFob = new PreFunctions();
        public About()
        {
            InitializeComponent();
            Torpedo_About_Version_Label.Text = "Версия: " + SplashScreen.VersionNumber;


            // The trial label starts collapsed, so it takes no layout space, and is shown only
            // when MainWindow.GFlagTrial is set.
            LbTrial.Visibility = System.Windows.Visibility.Collapsed;
            if (MainWindow.GFlagTrial)
            {
                LbTrial.Visibility = System.Windows.Visibility.Visible;
            }

            GifProcessing.Visibility = System.Windows.Visibility.Hidden;
        }

        private void HelpNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The help address carries SplashScreen.CIdentifier as its signal query value.
                // UseShellExecute is needed on .NET 5 so the URL opens in the default handler
                // instead of being treated as an executable path.
                ProcessStartInfo ProcessInfo = new ProcessStartInfo("https://torpedo-docs.example/docs/cat/1?signal=" + SplashScreen.CIdentifier);
                ProcessInfo.UseShellExecute = true;
                Process.Start(ProcessInfo);
                e.Handled = true;
            }
            catch
            {
                System.Windows.MessageBox.Show(this, "Не удалось перейти по ссылке", MainWindow.GTitle + " - Ошибка перехода по ссылке", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
 
        private void Torpedo_About_Version_Label_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A right-click on the version label copies a fixed prefix followed by PFob.GetMyId().
            Clipboard.SetText("Torpedo-58 - " + PFob.GetMyId());
            System.Windows.MessageBox.Show(this, "Идентификатор скопирован в буфер обмена!", MainWindow.GTitle, MessageBoxButton.OK, MessageBoxImage.Information);
        }


        /// <summary>
        /// Both site hyperlinks share this handler, which opens whatever NavigateUri the clicked
        /// link carries.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {             
            ProcessStartInfo ProcessInfo = new ProcessStartInfo(e.Uri.AbsoluteUri);            
            ProcessInfo.UseShellExecute = true;
            Process.Start(ProcessInfo);
            e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            GifProcessing.Visibility = Visibility.Visible;
            // The site query runs off the UI thread so the window stays responsive, and
            // IsBackground lets the process exit without waiting for it.
            Thread MyThread = new Thread(() => BackCheckSiteVersion());
            MyThread.IsBackground = true;
            MyThread.Start();
        }

        private void BackCheckSiteVersion()
        {
            Thread.Sleep(TimeSpan.FromSeconds(1));
            // This runs on the worker thread, so every control access below goes through
            // Dispatcher.Invoke.
            double NewVersion = PFob.GetSiteVersion();

            Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    if ((NewVersion != 0) && (NewVersion > Convert.ToDouble(SplashScreen.VersionNumber)))
                    {
                        LBVersionUpdate.Visibility = System.Windows.Visibility.Visible;
                        LBVersionUpdateRun1.Text = "Доступна новая версия: " + NewVersion.ToString();
                        LBVersionUpdateRun3.Text = " [Автор TorpedoUltimate всегда рад обратной связи. https://t.me/torpedo_author_example]";
                    }
                    else
                    {
                        LBVersionUpdate.Visibility = System.Windows.Visibility.Visible;
                        LBVersionUpdateRun1.Text = "Вы используете последнюю версию!";
                        // Clearing the hyperlink's inlines removes its link text, so only the
                        // up-to-date message remains visible.
                        LBVersionUpdateRun2.Inlines.Clear();
                        LBVersionUpdateRun3.Text = "";
                    }
                }
                catch
                {
                }

                // This sits outside the try, so the indicator is hidden whichever branch ran or
                // threw.
                GifProcessing.Visibility = System.Windows.Visibility.Hidden;
            }));
        }
    }
}
