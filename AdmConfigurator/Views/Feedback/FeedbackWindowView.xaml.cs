using MahApps.Metro.Controls;

namespace AdmConfigurator.Views.Feedback
{
    /// <summary>
    /// Interaction logic for FeedbackWindowView.xaml
    /// </summary>
    public partial class FeedbackWindowView : MetroWindow
    {
        public FeedbackWindowView()
        {
            // Loads the window's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
