/*
 * Whether a device password action changes the password or removes it.
 */
namespace AdmConfigurator.ViewModels.Device
{
    enum PasswordOperation
    {
        Change,
        Remove
    }
}
