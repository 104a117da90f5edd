using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.Camera
{
    /// <summary>
    /// Команда запуска интеренет-транзакции с отправкой пустого файла. 
    /// В качестве имени отправления транзакция использует serial-номер устройства.
    /// </summary>
    internal class CameraUploadNullCommand : TextCommand<bool>
    {
        private readonly Regex _cameraUploadNullAnswerRegex = new Regex(
            @"CAMUPLOADNUL\s+OK", RegexOptions.IgnoreCase);

        public CameraUploadNullCommand()
        {
            CommandData = "CAMUPLOADNUL";
        }

        /// <summary>
        /// Success needs "CAMUPLOADNUL OK" in any case. Any other answer gives false instead of an
        /// exception.
        /// </summary>
        protected override bool ProcessAnswerInternal(string answer)
        {
            return _cameraUploadNullAnswerRegex.IsMatch(answer);
        }
    }
}
