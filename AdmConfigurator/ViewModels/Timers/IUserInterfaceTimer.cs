/*
 * UI timer contract with separate Init, Start and Stop steps.
 */
namespace AdmConfigurator.ViewModels.Timers
{
	interface IUserInterfaceTimer
	{
		void Init();
		void Start();
		void Stop();
	}
}
