// Stand-in for MahApps.Metro (NuGet does not serve it here): holds only what the program calls.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>Base class of the program's ColoredRangeSlider, which only uses Control members.</summary>
    public class RangeSlider : Control
    {
    }
}
