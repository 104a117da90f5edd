/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML
 * markup.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Update
{
    /// <summary>
    /// Interaction logic for UpdateFirmwareStatusView.xaml
    /// </summary>
    public partial class UpdateFirmwareStatusView : UserControl
    {
        public UpdateFirmwareStatusView()
        {
            InitializeComponent();
        }
    }
}
