/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.IO
{
    /// <summary>
    /// Interaction logic for OutputsConfigurationView.xaml
    /// </summary>
    public partial class OutputsConfigurationView : UserControl
    {
        public OutputsConfigurationView()
        {
            InitializeComponent();
        }
    }
}
