using AdmConfigurator.Models.Device.Commands.Core.Binary;

namespace AdmConfigurator.Models.Device.Commands.Update
{
	/// <summary> Отправляет команду на перезагрузку ADM в режиме обновления прошивки USB-драйвера </summary>
	internal class UpdateUsbCommand : BinaryCommand
	{
		public UpdateUsbCommand()
		{
			// A fixed frame with no parameters, so every instance sends the same bytes.
			CommandData = new byte[] {0x04, 0x00, 0x04, 0xBC, 0xDF, 0x11, 0x34};
		}
	}
}
