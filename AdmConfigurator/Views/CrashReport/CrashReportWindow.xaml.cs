/*
 * Code-behind for a MahApps Metro window whose constructor only calls InitializeComponent to build
 * its XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace AdmConfigurator.Views.CrashReport
{
    /// <summary>
    /// Interaction logic for CrashReportWindow.xaml
    /// </summary>
    public partial class CrashReportWindow : MetroWindow
    {
        public CrashReportWindow()
        {
            InitializeComponent();
        }
    }
}
