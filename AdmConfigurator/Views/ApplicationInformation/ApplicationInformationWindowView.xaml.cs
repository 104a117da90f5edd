/*
 * Code-behind for the application information window. Its constructor only loads the XAML-defined
 * content.
 */
using MahApps.Metro.Controls;

namespace AdmConfigurator.Views.ApplicationInformation
{
    /// <summary>
    /// Interaction logic for ApplicationInformationWindowView.xaml
    /// </summary>
    public partial class ApplicationInformationWindowView : MetroWindow
    {
        public ApplicationInformationWindowView()
        {
            InitializeComponent();
        }
    }
}
