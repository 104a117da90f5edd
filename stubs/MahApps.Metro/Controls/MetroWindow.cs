// Stand-in for MahApps.Metro (NuGet does not serve it here): holds only what the program calls.
using System.Windows;
using MahApps.Metro.Controls.Dialogs;

namespace MahApps.Metro.Controls
{
    /// <summary>A plain WPF window; the dialogs of <see cref="DialogManager"/> are shown as owned windows.</summary>
    public class MetroWindow : Window
    {
        /// <summary>Kept for the callers; this stand-in has no transitions.</summary>
        public bool WindowTransitionsEnabled { get; set; }

        public MetroDialogSettings MetroDialogOptions { get; } = new MetroDialogSettings();
    }
}
