/*
 * The main window: opens URLFetcher, Activation and About as dialogs that it owns. GFlagTrial is
 * set while no licence key is stored, and is checked again after the Activation window closes.
 */
using System.Windows;

namespace TorpedoUltimate
{
    public partial class MainWindow : Window
    {
        public static string GTitle = "TorpedoUltimate";
        public static bool GFlagTrial;
        PreFunctions PFob = new PreFunctions();

        public MainWindow()
        {
            InitializeComponent();
            Title = GTitle;
            GFlagTrial = !PFob.LicVerify();
        }

        private void BTURLFetcher_Click(object sender, RoutedEventArgs e)
        {
            new URLFetcher { Owner = this }.ShowDialog();
        }

        private void BTActivation_Click(object sender, RoutedEventArgs e)
        {
            new Activation { Owner = this }.ShowDialog();
            GFlagTrial = !PFob.LicVerify();
        }

        private void BTAbout_Click(object sender, RoutedEventArgs e)
        {
            new About { Owner = this }.ShowDialog();
        }
    }
}
