/*
 * Bit flags for configuration file extensions; both flags together give 3.
 */
using System;

namespace AdmConfigurator.Models.Configuration
{
    [Flags]
    internal enum AdmConfigurationExtensions
    {
        None = 0,
        AdmcfgExtension = (1 << 0),
        TxtExtension = (1 << 1)
    }
}
