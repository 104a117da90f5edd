/*
 * Firmware update status view: shown or hidden, reset between runs, told the update method, and
 * given a status for each update stage.
 */
using AdmConfigurator.Models.Update.Firmware;
using Peldevio.UI.Controls;

namespace AdmConfigurator.ViewModels.Update
{
    using Models.Update.Core;

    interface IStatusViewModel
    {
        void Show();
        void Hide();

        void ResetState();
        void SetUpdateMethod(FirmwareUpdateMethod updateMethod);
        void SetUpdateStatus(FirmwareUpdateStatusType updateStatusType, FirmwareUpdateStatus updateStatus);
    }
}
