/*
 * Checks for device manual updates and returns a manual's path by manual type.
 */
namespace AdmConfigurator.Models.Update.Manual
{
    interface IManualUpdater
    {
        string GetManualPath(DeviceManualType deviceManualType);
        void StartUpdateChecking();
        void Close();
    }
}
