/*
 * Three black-box capacity choices: small, normal and large.
 */
namespace AdmConfigurator.ViewModels.Server.ServerSettings
{
    public enum BlackBoxCapacityType
    {
        Small,
        Normal,
        Large
    }
}
