/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Update
{
    /// <summary>
    /// Interaction logic for UpdateFirmwareFileSelectView.xaml
    /// </summary>
    public partial class UpdateFirmwareFileSelectView : UserControl
    {
        public UpdateFirmwareFileSelectView()
        {
            InitializeComponent();
        }
    }
}
