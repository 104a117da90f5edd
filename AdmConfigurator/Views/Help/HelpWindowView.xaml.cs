using MahApps.Metro.Controls;

namespace AdmConfigurator.Views.Help
{
    /// <summary>
    /// Interaction logic for HelpWindowView.xaml
    /// </summary>
    public partial class HelpWindowView : MetroWindow
    {
        public HelpWindowView()
        {
            // Loads the window's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
