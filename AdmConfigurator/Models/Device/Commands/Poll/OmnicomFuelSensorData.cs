/*
 * Fuel level and signed temperature decoded for one fuel sensor.
 */
namespace AdmConfigurator.Models.Device.Commands.Poll
{
	internal class OmnicomFuelSensorData
	{
		public ushort FuelLevel { get; set; }
		public int Temperature { get; set; }
	}
}
