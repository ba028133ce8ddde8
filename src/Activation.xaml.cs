/*
 * Activates the product with a licence key. The button handler normalises the key and hands it to
 * a background thread. That thread builds a request body, checks connectivity, sends it through
 * PreFunctions and verifies the reply. A reply is accepted only when Status is OK and
 * Identification equals ClassHash of the machine id plus PFob.GetHashSalt(). MakeActivated then
 * stores the key under the current user's registry and closes the window. Message boxes are shown
 * from the worker thread, while controls are touched only through their Dispatcher.
 */
using CredentialManagement;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Dynamic;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace TorpedoUltimate
{
    /// <summary>
    /// Логика взаимодействия для Activation.xaml
    /// </summary>
    public partial class Activation
    {
        public Activation()
        {
            InitializeComponent();         
            // The processing indicator stays hidden until an activation is started.
            GifProcessingExternal.Visibility = System.Windows.Visibility.Hidden;
        }

        private void BTActivate_Click(object sender, RoutedEventArgs e)
        {
            GifProcessingExternal.Visibility = Visibility.Visible;

            // Trimming and removing hyphens make "ABCD-EFGH" and " ABCDEFGH " send the same key.
            // The text is read here on the UI thread because the worker may not touch TBKey.
            string KeyInput = TBKey.Text.Trim().Replace("-", "");
            
            // The request runs on a background thread so the window stays responsive during the
            // network call.
            Thread MyThread = new Thread(() => { StartActivation(KeyInput); });
            MyThread.IsBackground = true;
            MyThread.Start();
        }

        private void StartActivation(string KeyInput)
        {
            Thread.Sleep(TimeSpan.FromSeconds(1));

            PreFunctions PFob = new PreFunctions();
            ClassHash CH = new ClassHash();
            string Identifier = PFob.GetMyId();
            JObject JsonResult;

            dynamic JsonBody = new ExpandoObject();
            JsonBody.TorpedoProduct = "TorpedoUltimate";
            // The literal key TRIAL, matched case-sensitively after normalisation, requests a
            // trial licence. Any other text, including an empty string, is sent as a full key.
            if (KeyInput == "TRIAL")
            {
                JsonBody.TorpedoKeyType = "Trial";
            }
            else
            {
                JsonBody.TorpedoKeyType = "Full";
            }
            JsonBody.TorpedoVersion = SplashScreen.VersionNumber;
            JsonBody.TorpedoIdentifier = Identifier;
            // The key is sent only as its ClassHash value. This Trim changes nothing because the
            // key was already trimmed.
            JsonBody.TorpedoIdentification = CH.Hash(KeyInput.Trim());

            // When CheckOnline returns false, no request is sent and only the error box is shown.
            if (PFob.CheckOnline(KeyInput) == false)
            {
                MessageBoxResult messageBox = System.Windows.MessageBox.Show("Нет доступа к интернету!", "", MessageBoxButton.OK, MessageBoxImage.Error);
                
            }
            else
            {

                string RetContentResult = PFob.SendActivationRequest(JsonBody);

                try
                {
                    // A parse failure, or a missing Status or Identification token, ends in the
                    // generic unavailable message. Text and ServiceName are null-checked, so their
                    // absence only leaves that part of the message empty.
                    JsonResult = JObject.Parse(RetContentResult);

                    // The reply must echo a hash the client can recompute: for identifier X the
                    // server must return CH.Hash(X + salt). A status of OK with a mismatched hash
                    // is shown as an error.
                    if ((JsonResult.SelectToken("Status").Value<string>() == "OK") && (JsonResult.SelectToken("Identification").Value<string>() == CH.Hash(Identifier + PFob.GetHashSalt())))
                    {
                        // MakeActivated runs before the success box, so the window is already
                        // closed when the message appears.
                        MakeActivated(KeyInput);
                        MessageBoxResult messageBox = System.Windows.MessageBox.Show("Активация выполнена успешно. " + (JsonResult.SelectToken("Text") != null ? JsonResult.SelectToken("Text").Value<string>() : null), "", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBoxResult messageBox = System.Windows.MessageBox.Show((JsonResult.SelectToken("ServiceName") != null ? JsonResult.SelectToken("ServiceName").Value<string>() : null) + " - ОШИБКА - " + (JsonResult.SelectToken("Text") != null ? JsonResult.SelectToken("Text").Value<string>() : null), "", MessageBoxButton.OK, MessageBoxImage.Error);                   
                    }
                }
                catch
                {                   
                    MessageBoxResult messageBox = System.Windows.MessageBox.Show("Service is not available", "", MessageBoxButton.OK, MessageBoxImage.Error);
                }

            }

            // Every path reaches this, including offline and failed attempts, so the indicator is
            // always hidden afterwards.
            GifProcessingExternal.Dispatcher.Invoke(new Action(() =>
            {
                GifProcessingExternal.Visibility = Visibility.Hidden;
            }));
        }

        private void MakeActivated(string KeyInput)
        {

            // Opens SOFTWARE for writing, creates the product subkey and its nested subkey, then
            // reopens the nested one for writing to store the key. CreateSubKey keeps existing
            // keys, so a repeat activation overwrites the stored value.
            RegistryKey RK = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\", true);
            RegistryKey RK1 = RK.CreateSubKey("TorpedoSyralioKEY");
            RegistryKey RK2 = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\" + "TorpedoSyralioKEY", true);
            RegistryKey RK3 = RK2.CreateSubKey("TorpedoSyralioRKEY2");
            RegistryKey RK4 = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\" + "TorpedoSyralioKEY" + "\\" + "TorpedoSyralioRKEY2", true);
            RK4.SetValue("PrKey", KeyInput);

            // This is called from the worker thread, so closing goes through the window's
            // dispatcher.
            ActWindow.Dispatcher.Invoke(new Action(() =>
            {
                ActWindow.Close();
            }));
        }

        private void BTPurchase_Click(object sender, RoutedEventArgs e)
        {
            // The purchase page carries the same CIdentifier signal value as the help link in
            // About.
            ProcessStartInfo ProcessInfo = new ProcessStartInfo("https://torpedo-docs.example/docs/cat/2?signal=" + SplashScreen.CIdentifier);
            ProcessInfo.UseShellExecute = true;
            Process ProcessStart = Process.Start(ProcessInfo);
        }

        /// <summary>
        /// Hovering swaps the help icon for Help1.png, and MouseLeave restores Help.png. A new
        /// BitmapImage is built on every mouse move.
        /// </summary>
        private void ImageInfo_MouseMove(object sender, MouseEventArgs e)
        {
            ((System.Windows.Controls.Image)sender).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Image/Help1.png", UriKind.Relative));
        }

        private void ImageInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            ((System.Windows.Controls.Image)sender).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Image/Help.png", UriKind.Relative));
        }
    }
}
