/*
 * GPS antenna states with fixed codes: 0 OK, 1 short circuit, 2 broken.
 */
namespace AdmConfigurator.ViewModels.Status
{
	enum GpsAnthennaState
	{
		OK = 0,
		ShortCircuit = 1,
		Broken = 2
	}
}
