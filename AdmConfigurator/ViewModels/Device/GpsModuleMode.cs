/*
 * GPS module modes with codes 0 to 2. The Russian Descriptions give the display text for off, on
 * and sleep.
 */
namespace AdmConfigurator.ViewModels.Device
{
	using System.ComponentModel;
	using Peldevio.UI.Converters;

	[TypeConverter(typeof(EnumDescriptionTypeConverter))]
	enum GpsModuleMode
	{
		[Description("Выкл")]
		Disabled = 0,

		[Description("Вкл")]
		Enabled = 1,

		[Description("Сон")]
		Sleep = 2
	}
}
