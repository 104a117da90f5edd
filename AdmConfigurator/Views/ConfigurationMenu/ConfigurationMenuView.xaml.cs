/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.ConfigurationMenu
{
    /// <summary>
    /// Interaction logic for ConfigurationMenuView.xaml
    /// </summary>
    public partial class ConfigurationMenuView : UserControl
    {
        public ConfigurationMenuView()
        {
            InitializeComponent();
        }
    }
}
