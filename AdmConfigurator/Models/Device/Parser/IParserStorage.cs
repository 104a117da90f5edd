/*
 * Holds parsers for the connection given to Initialize and returns the parser for a packet format.
 */
namespace AdmConfigurator.Models.Device.Parser
{
	using AdmConfigurator.Models.Device.Commands.Core;
	using AdmConfigurator.Models.Device.Core;

	internal interface IParserStorage
	{
		void Initialize(IConnection deviceConnection);
		IParser GetParser(PacketFormat packetFormat);
	}
}
