using System.Windows.Controls;

namespace AdmConfigurator.Views.IO
{
    /// <summary>
    /// Interaction logic for OutputView.xaml
    /// </summary>
    public partial class OutputView : UserControl
    {
        public OutputView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
