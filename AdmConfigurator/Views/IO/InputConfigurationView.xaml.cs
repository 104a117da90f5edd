/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.IO
{
    /// <summary>
    /// Interaction logic for InputConfigurationView.xaml
    /// </summary>
    public partial class InputConfigurationView : UserControl
    {
        public InputConfigurationView()
        {
            InitializeComponent();
        }
    }
}
