/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Update
{
    /// <summary>
    /// Interaction logic for UpdateFirmwareErrorView.xaml
    /// </summary>
    public partial class UpdateFirmwareErrorView : UserControl
    {
        public UpdateFirmwareErrorView()
        {
            InitializeComponent();
        }
    }
}
