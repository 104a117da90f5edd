/*
 * Wraps an IConfiguration as required protobuf member 1, giving serialization a concrete root; the
 * parameterless constructor lets deserialization create the wrapper.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.Service
{
    /// <summary>
    /// Класс для упаковки конфигурации
    /// </summary>
    [ProtoContract]
    internal class ConfigurationWrapper
    {
        public ConfigurationWrapper()
        {
        }

        public ConfigurationWrapper(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        [ProtoMember(1, IsRequired = true)]
        public IConfiguration Configuration { get; set; }
    }
}
