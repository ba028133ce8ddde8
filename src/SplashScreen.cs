/*
 * Shows the product name with a shortened assembly version, and stores that version in the static
 * VersionNumber for other code to read, beside the machine id in CIdentifier.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace TorpedoUltimate
{
    public partial class SplashScreen : Window
    {
        public static string VersionNumber;
        public static string CIdentifier;

        public SplashScreen()
        {
            this.InitializeComponent();
            // Drops a zero revision, then a zero build: 1.2.0.0 shows as 1.2, 1.2.0.10 in full.
            Version AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            VersionNumber = AssemblyVersion.ToString(AssemblyVersion.Revision != 0 ? 4 : AssemblyVersion.Build != 0 ? 3 : 2);
            CIdentifier = new PreFunctions().GetMyId();
            this.TBProductName.Text = string.Concat(new string[]
            {
                "Torpedo",
                Environment.NewLine,
                "Ultimate",
                Environment.NewLine,
                " ",
                VersionNumber
            });
        }
    }
}
