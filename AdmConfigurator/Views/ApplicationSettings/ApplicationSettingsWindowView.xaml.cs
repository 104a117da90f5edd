/*
 * Code-behind for a MahApps Metro window that only builds its XAML-defined content in the
 * constructor, with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace AdmConfigurator.Views.ApplicationSettings
{
    /// <summary>
    /// Interaction logic for ApplicationSettingsWindowView.xaml
    /// </summary>
    public partial class ApplicationSettingsWindowView : MetroWindow
    {
        public ApplicationSettingsWindowView()
        {
            InitializeComponent();
        }
    }
}
