// Stand-in for MahApps.Metro (NuGet does not serve it here): holds only what the program calls.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>An on/off switch; here simply a check box (IsChecked, Content).</summary>
    public class ToggleSwitch : CheckBox
    {
    }
}
