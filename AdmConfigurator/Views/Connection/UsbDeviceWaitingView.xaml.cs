/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Connection
{
    /// <summary>
    /// Interaction logic for UsbDeviceWaitingView.xaml
    /// </summary>
    public partial class UsbDeviceWaitingView : UserControl
    {
        public UsbDeviceWaitingView()
        {
            InitializeComponent();
        }
    }
}
