/*
 * Immutable pair of one input's raw reading and its alarm bit.
 */
namespace AdmConfigurator.Models.Device.Commands.Poll
{
	internal class InputState
	{
		public InputState(uint voltage, bool isAlarm)
		{
			IsAlarm = isAlarm;
			Voltage = voltage;
		}

		public uint Voltage { get; private set; }
		public bool IsAlarm { get; private set; }
	}
}
