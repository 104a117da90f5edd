/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Adm20
{
    /// <summary>
    /// Interaction logic for Adm20ConfigurationView.xaml
    /// </summary>
    public partial class Adm20ConfigurationView : UserControl
    {
        public Adm20ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
