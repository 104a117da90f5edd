/*
 * Generic contract for attaching to and detaching from a producer of type TDataProducer.
 */
namespace AdmConfigurator.Models.Device.Parser
{
	internal interface IDataSubscriber<TDataProducer>
	{
		void Subscribe(TDataProducer dataProducer);
		void UnSubscribe(TDataProducer dataProducer);
	}
}
