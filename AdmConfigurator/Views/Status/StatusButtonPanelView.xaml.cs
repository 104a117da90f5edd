/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Status
{
    /// <summary>
    /// Interaction logic for StatusButtonPanelView.xaml
    /// </summary>
    public partial class StatusButtonPanelView : UserControl
    {
        public StatusButtonPanelView()
        {
            InitializeComponent();
        }
    }
}
