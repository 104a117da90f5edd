using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration
{
    //Подразумевается, что конфигурация хранится в виде списка, а в этом графе хранится индекс в списке
    internal interface IIndexedConfigurationSettingsGroup : IConfigurationSettingsGroup
    {
        /// <summary>
        /// For AnalogInputSettings this equals Index, its position in IoSettings.AnalogInputs.
        /// </summary>
        int ElementIndex { get; }
    }
}
