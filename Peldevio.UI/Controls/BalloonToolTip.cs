/*
 * Wraps a Popup so callers using IBalloonToolTip open and close it by toggling IsOpen.
 */
using System.Windows.Controls.Primitives;

namespace Peldevio.UI.Controls
{
    public class BalloonToolTip : Popup, IBalloonToolTip
    {
        public void Show()
        {
            IsOpen = true;
        }

        public void Hide()
        {
            IsOpen = false;
        }
    }
}
