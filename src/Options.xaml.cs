/*
 * Shows the UseMtmLinks app setting as a choice between two radio buttons, and writes the choice
 * back as "True" or "False" when Close is clicked, so the constructor and WriteSettings share that
 * one key and text format.
 */
using System.Configuration;
using System.Windows;
using System.Windows.Controls;

namespace WorkItemVisualization
{
    public partial class Options : Window
    {
        public Options()
        {
            this.InitializeComponent();

            string settingValue = ConfigurationManager.AppSettings["UseMtmLinks"];
            // bool.Parse accepts only "True" or "False" (any case, surrounding whitespace
            // allowed); a missing key gives null and throws.
            bool useMtm = bool.Parse(settingValue);
            if (useMtm)
            {
                this.btnMTM.IsChecked = true;
            }
            else
            {
                this.btnTWA.IsChecked = true;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.WriteSettings();
            this.Close();
        }

        private void WriteSettings()
        {
            // Only btnMTM is read, so any other state, including neither button checked, stores
            // "False".
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            configuration.AppSettings.Settings["UseMtmLinks"].Value = this.ProcessRadioButton(this.btnMTM).ToString();
            configuration.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        private bool ProcessRadioButton(RadioButton btn)
        {
            if (btn.IsChecked.HasValue && btn.IsChecked == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
