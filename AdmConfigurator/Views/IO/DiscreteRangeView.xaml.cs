using System.Windows.Controls;

namespace AdmConfigurator.Views.IO
{
    /// <summary>
    /// Interaction logic for DiscreteRangeView.xaml
    /// </summary>
    public partial class DiscreteRangeView : UserControl
    {
        public DiscreteRangeView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
