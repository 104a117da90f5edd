/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Adm20
{
    /// <summary>
    /// Interaction logic for Adm20V2SettingsView.xaml
    /// </summary>
    public partial class Adm20V2SettingsView : UserControl
    {
        public Adm20V2SettingsView()
        {
            InitializeComponent();
        }
    }
}
