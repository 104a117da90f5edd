/*
 * Declares a firmware update status enum and a show/hide tooltip contract.
 */
namespace Peldevio.UI.Controls
{
    public enum FirmwareUpdateStatus
    {
        Planned,
        Processing,
        Done,
        Fail
    }

    public interface IBalloonToolTip
    {
        void Show();
        void Hide();
    }

}
