/*
 * Builds the list of preset ADM20 reader configurations offered as choices. Each preset pairs
 * localized short and detailed descriptions with an Adm20ModeSettings. The combined presets join
 * reader modes with bitwise OR and carry the index settings of both single-mode presets they
 * combine.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;
using AdmConfigurator.Models.Device;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.Models.Adm20Presets
{
	/// <summary>
	/// Справочник предустановленных конфигураций на устройства ADM20.
	/// </summary>
	internal static class Adm20ModeSettingsPresetFactory
	{
		/// <summary>
		/// Построить набор предустановленных конфигураций на устройства ADM20.
		/// </summary>
		/// <returns> Набор предустановленных конфигураций устройства.</returns>
		public static List<Adm20ModeSettingsPreset> ConstructPresets()
		{
			// Each call creates new preset and settings objects. A caller can therefore change a
			// returned preset without affecting later calls. The card presets use data input index
			// 5 and discrete output index 0, the tag presets use data input index 4, and only the
			// presets that include RfidGarantSending set CardReaderPollPeriod, to 5.
			return new List<Adm20ModeSettingsPreset>
			{
				new Adm20ModeSettingsPreset
				{
					// The first preset has ReaderMode None and a null DetailedDescription, unlike
					// every other entry.
					ShortDescription = Resources.Common_No,
					DetailedDescription = null,
					ModeSettings = new Adm20ModeSettings { ReaderMode = Adm20ReaderMode.None }
				},
				new Adm20ModeSettingsPreset
				{
					ShortDescription = Resources.Sensor_Adm20_Preset_CardsLong_ShortDescription,
					DetailedDescription = Resources.Sensor_Adm20_Preset_CardsLong_DetailedDescription,
					ModeSettings = new Adm20ModeSettings
					{
						ReaderMode = Adm20ReaderMode.RfidPeriodicPolling,
						CardDetectionDataInputIndex = 5,
						CardDetectionDiscreteOutputIndex = 0,
					}
				},
				new Adm20ModeSettingsPreset
				{
					ShortDescription = Resources.Sensor_Adm20_Preset_CardsFast_ShortDescription,
					DetailedDescription = Resources.Sensor_Adm20_Preset_CardsFast_DetailedDescription,
					ModeSettings = new Adm20ModeSettings
					{
						ReaderMode = Adm20ReaderMode.RfidGarantSending,
						CardReaderPollPeriod = 5,
						CardDetectionDataInputIndex = 5,
						CardDetectionDiscreteOutputIndex = 0,
					}
				},
				new Adm20ModeSettingsPreset
				{
					ShortDescription = Resources.Sensor_Adm20_Preset_Tags_ShortDescription,
					DetailedDescription = Resources.Sensor_Adm20_Preset_Tags_DetailedDescription,
					ModeSettings = new Adm20ModeSettings { ReaderMode = Adm20ReaderMode.Adm21RadioTag, TagDetectionDataInputIndex = 4 }
				},
				new Adm20ModeSettingsPreset
				{
					ShortDescription = Resources.Sensor_Adm20_Preset_CardsLongAndTags_ShortDescription,
					DetailedDescription = Resources.Sensor_Adm20_Preset_CardsLongAndTags_DetailedDescription,
					ModeSettings = new Adm20ModeSettings
					{
						ReaderMode = Adm20ReaderMode.RfidPeriodicPolling | Adm20ReaderMode.Adm21RadioTag,
						CardDetectionDataInputIndex = 5,
						CardDetectionDiscreteOutputIndex = 0,
						TagDetectionDataInputIndex = 4
					}
				},
				new Adm20ModeSettingsPreset
				{
					ShortDescription = Resources.Sensor_Adm20_Preset_CardsFastAndTags_ShortDescription,
					DetailedDescription = Resources.Sensor_Adm20_Preset_CardsFastAndTags_DetailedDescription,
					ModeSettings = new Adm20ModeSettings
					{
						ReaderMode = Adm20ReaderMode.RfidGarantSending | Adm20ReaderMode.Adm21RadioTag,
						CardReaderPollPeriod = 5,
						CardDetectionDataInputIndex = 5,
						CardDetectionDiscreteOutputIndex = 0,
						TagDetectionDataInputIndex = 4
					}
				}
			};
		}
	}
}
