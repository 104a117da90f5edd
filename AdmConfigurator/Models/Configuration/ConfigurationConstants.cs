/*
 * UnsetValue is 255, the top value of an unsigned byte; because it is a const, it is compiled into
 * each caller.
 */
namespace AdmConfigurator.Models.Configuration
{
    internal static class ConfigurationConstants
    {
        public const int UnsetValue = 255;
    }
}
