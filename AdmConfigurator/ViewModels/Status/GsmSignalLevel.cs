/*
 * GSM signal grades numbered 0 for None up to 5 for VeryHigh.
 */
namespace AdmConfigurator.ViewModels.Status
{
	enum GsmSignalLevel
	{
		None,
		VeryLow,
		Low,
		Medium,
		High,
		VeryHigh
	}
}
