/*
 * Two fuel sensor kinds, numbered 0 and 1; the first one is the default.
 */
namespace AdmConfigurator.Models
{
    internal enum FuelSensorType
    {
        Omnicom = 0,
        Autotracker
    }
}
