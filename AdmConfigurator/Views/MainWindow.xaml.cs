using MahApps.Metro.Controls;

namespace AdmConfigurator.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            // Loads the window's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
