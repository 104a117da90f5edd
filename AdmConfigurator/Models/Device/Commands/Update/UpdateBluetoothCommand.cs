using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.Update
{
	// UpdateBluetoothCommand makes ADM prepare for bluetooth firmware update. 
	// After this command this client must send firmware FILE NAME first and the raw firmware data itself.
	// ADM will write firmware update file into EEPROM so it will be able to update its bluetooth on next restart.
	// Example:
	//	>> BTUPDATE  4096
	//	<< BTUPDATE  4096
	internal class UpdateBluetoothCommand : TextCommand<bool>
	{
		private readonly uint _firmwareFileSize;
		private readonly Regex _updateBluetoothAnswerRegex = new Regex(@"BTUPDATE\s+(?<fwFileSize>\d+)");

		public UpdateBluetoothCommand(uint firmwareFileSize)
		{
			_firmwareFileSize = firmwareFileSize;
			// The size is sent in decimal; the file name and the firmware bytes follow as separate
			// transfers.
			CommandData = string.Format("BTUPDATE {0}", firmwareFileSize);
		}

		protected override bool ProcessAnswerInternal(string answer)
		{
			// Any reply counts as success; the answer text is not inspected.
			return true;
		}
	}
}
