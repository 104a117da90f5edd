/*
 * Marker attribute that can only be placed on properties; it carries no data, so code can act only
 * on whether a property has it.
 */
using System;

namespace AdmConfigurator.Models.Configuration
{
    [AttributeUsage(AttributeTargets.Property)]
    internal class ConfigurationSortBeforeAndAfterPrepareWriteAttribute : Attribute
    {
        public ConfigurationSortBeforeAndAfterPrepareWriteAttribute()
        {
        }
    }
}
