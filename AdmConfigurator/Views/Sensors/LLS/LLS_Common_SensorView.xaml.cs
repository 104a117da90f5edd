/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.LLS
{
    /// <summary>
    /// Interaction logic for LLS_Common_SensorView.xaml
    /// </summary>
    public partial class LLS_Common_SensorView : UserControl
    {
        public LLS_Common_SensorView()
        {
            InitializeComponent();
        }
    }
}
