/*
 * Parser bound to a connection by Initialize. It reads and parses data, raises PacketParsed, and
 * ResetState resets it.
 */
namespace AdmConfigurator.Models.Device.Parser
{
	using AdmConfigurator.Models.Device.Core;

	internal interface IParser
	{
		event System.EventHandler<PacketParsedEventArgs> PacketParsed;
		void Initialize(IConnection deviceConnection);
		void ReadAndParseData();
		void ResetState();
	}
}
