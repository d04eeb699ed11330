#region Using Directives

using System;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using PhotoSlideshow.Assets.Rescources;

#endregion

namespace PhotoSlideshow {
    public partial class AboutPage : PhoneApplicationPage {
        #region Constructor

        public AboutPage() {
            InitializeComponent();

            Loaded += AboutPage_Loaded;
        }

        #endregion

        private void AboutPage_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The version is taken by parsing the assembly's full display name back into an
            // AssemblyName; ToString prints all four parts, such as 1.2.0.0.
            System.Reflection.AssemblyName assemblyName = new System.Reflection.AssemblyName(executingAssembly.FullName);
            TextBlockVersion.Text = assemblyName.Version.ToString();

            // Get Private Copyright
            Attribute[] attributes = Attribute.GetCustomAttributes(executingAssembly);

            foreach (Attribute attribute in attributes) {
                // Select the Copyrights
                if (attribute.GetType() == typeof(System.Reflection.AssemblyCopyrightAttribute)) {
                    System.Reflection.AssemblyCopyrightAttribute assemblyCopyright = attribute as System.Reflection.AssemblyCopyrightAttribute;
                    TextBlockCopy.Text = assemblyCopyright.Copyright;
                }
            }
        }

        /// <summary>
        /// The address and subject are only prefilled; Show opens the phone's composer, where the
        /// user can still edit or discard the message.
        /// </summary>
        private void HyperlinkButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            var emailComposeTask = new EmailComposeTask {
                To = "Support@MelveNixSolutions.example",
                Subject = ApplicationStrings.DigiFrameSupport
            };
            emailComposeTask.Show();
        }

        private void MarketProd_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Any exception from building or showing the search is swallowed, so a failed launch
            // leaves the user on this page with no message.
            try {
                var marketplaceSearchTask = new MarketplaceSearchTask {
                    SearchTerms = "MelveNix Solutions"
                };

                marketplaceSearchTask.Show();
            }
            catch (System.Exception) {
            }
        }
    }
}
