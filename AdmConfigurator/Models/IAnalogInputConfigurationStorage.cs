using AdmConfigurator.Models;
using AdmConfigurator.Models.AnalogInputs;

/// <summary>
/// Представляет интерфейс хранилища конфигураций точек аналоговых входов для устройств.
/// </summary>
internal interface IAnalogInputConfigurationStorage
{
	/// <summary>
	/// Получить сохраненную/стандартную конфигурацию для заданного типа устройства.
	/// </summary>
	/// <param name="deviceType"> Тип устройства. </param>
	/// <param name="index"> Порядковый номер конфигурации для устройства выбранного типа.</param>
	/// <returns> Конфигурация точек аналоговых входов. </returns>
	AnalogInputConfiguration GetConfiguration(DeviceType deviceType, int index);
}
