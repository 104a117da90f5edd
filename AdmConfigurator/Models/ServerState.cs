/*
 * Server link state with implicit values 0 to 2; NotConfigured is the default.
 */
namespace AdmConfigurator.Models
{
    internal enum ServerState
    {
        NotConfigured,
        Connected,
        Disconnected
    }
}
