/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.PostConnectionWarning
{
    /// <summary>
    /// Interaction logic for PostConnectionWarningView.xaml
    /// </summary>
    public partial class PostConnectionWarningView : UserControl
    {
        public PostConnectionWarningView()
        {
            InitializeComponent();
        }
    }
}
