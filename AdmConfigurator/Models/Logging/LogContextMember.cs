/*
 * Key names for values put into the logging context, such as the connection type.
 */
namespace AdmConfigurator.Models.Logging
{
    static class LogContextMember
    {
        public const string ConnectionType = "ConnectionType";
    }
}
