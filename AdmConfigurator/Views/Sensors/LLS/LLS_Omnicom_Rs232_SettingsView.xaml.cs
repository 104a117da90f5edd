/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML markup, and no other
 * code runs here at all.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.LLS
{
    /// <summary>
    /// Interaction logic for LLS_Omnicom_Rs232_SettingsView.xaml
    /// </summary>
    public partial class LLS_Omnicom_Rs232_SettingsView : UserControl
    {
        public LLS_Omnicom_Rs232_SettingsView()
        {
            InitializeComponent();
        }
    }
}
