/*
 * Builds a new UsbDevice on each call, using the address as its serial port name.
 */
using AdmConfigurator.Models.Device.Core;

namespace AdmConfigurator.Models.Device.Usb
{
	internal class UsbDeviceFactory : IDeviceFactory
	{
		public IDevice CreateDevice(string address)
		{
			return new UsbDevice(address);
		}
	}
}
