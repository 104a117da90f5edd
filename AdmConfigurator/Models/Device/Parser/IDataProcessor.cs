/*
 * Reads a device connection between Start and Stop and raises DataProcessed for parsed packets.
 * The parser can be switched by packet format or reset.
 */
namespace AdmConfigurator.Models.Device.Parser
{
	using AdmConfigurator.Models.Device.Commands.Core;
	using AdmConfigurator.Models.Device.Core;

	internal interface IDataProcessor
	{
		event System.EventHandler<PacketParsedEventArgs> DataProcessed;
		void Start(IConnection deviceConnection);
		void Stop();
		void SwitchParser(PacketFormat packetFormat);
		void ResetParser();
	}
}
