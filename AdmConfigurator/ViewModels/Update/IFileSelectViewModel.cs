/*
 * File selection view that can be shown or hidden and reports the chosen firmware file through
 * FirmwareFileSelected.
 */
namespace AdmConfigurator.ViewModels.Update
{
    using Models.Device;
    using System;
        
    interface IFileSelectViewModel
    {
        void Show();
        void Hide();

        event EventHandler<StringDataEventArgs> FirmwareFileSelected;
    }
}
