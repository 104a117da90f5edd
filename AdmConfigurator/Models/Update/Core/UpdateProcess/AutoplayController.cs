using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Update.Firmware;

namespace AdmConfigurator.Models.Update.Core.UpdateProcess
{
    /// <summary>
    /// Контроллер автозапуска: пока зарегистрирован в таблице запущенных объектов (ROT), запрещает автозапуск
    /// проводника для накопителей, метка тома которых совпадает с заданным выражением (устройство в режиме FLASH-накопителя).
    /// </summary>
    [ComVisible(true)]
    public class AutoplayController : IQueryCancelAutoPlay, IDisposable
    {
        /// <summary>
        /// Returning S_FALSE from AllowAutoPlay tells the shell to cancel autoplay, and S_OK lets
        /// it proceed.
        /// </summary>
        private const int S_OK = 0;
        private const int S_FALSE = 1;
        /// <summary>
        /// With this flag the table keeps the controller alive until Revoke is called in Dispose.
        /// </summary>
        private const int ROTFLAGS_REGISTRATIONKEEPSALIVE = 1;

        /// <summary>
        /// Выражение метки тома, для которого запрещается автозапуск
        /// </summary>
        private readonly Regex _volumeLabelRegex;

        /// <summary>
        /// Таблица запущенных объектов
        /// </summary>
        private readonly IRunningObjectTable _runningObjectTable;

        /// <summary>
        /// Идентификатор регистрации в таблице запущенных объектов
        /// </summary>
        private int _registrationCookie;

        /// <summary>
        /// Регистрирует контроллер в таблице запущенных объектов
        /// </summary>
        /// <param name="volumeLabelRegex">Выражение метки тома, для которого запрещается автозапуск</param>
        public AutoplayController(Regex volumeLabelRegex)
        {
            _volumeLabelRegex = volumeLabelRegex;

            // The reserved argument must be 0. A failing HRESULT becomes an exception here, so a
            // failed setup never reaches Register.
            Marshal.ThrowExceptionForHR(GetRunningObjectTable(0, out _runningObjectTable));
            var autoPlayInterfaceId = typeof(IQueryCancelAutoPlay).GUID;
            // The shell finds autoplay handlers through a class moniker of the
            // IQueryCancelAutoPlay interface id, registered in the table.
            Marshal.ThrowExceptionForHR(CreateClassMoniker(ref autoPlayInterfaceId, out var moniker));

            _registrationCookie = _runningObjectTable.Register(ROTFLAGS_REGISTRATIONKEEPSALIVE, this, moniker);
        }

        /// <summary>
        /// Запрос проводника на автозапуск: S_FALSE запрещает его для накопителя устройства
        /// </summary>
        public int AllowAutoPlay(string pszPath, AutorunContent dwContentType, string pszLabel, int dwSerialNumber)
        {
            // A null label never matches, so unlabelled drives autoplay as usual.
            return pszLabel != null && _volumeLabelRegex.IsMatch(pszLabel) ? S_FALSE : S_OK;
        }

        /// <summary>
        /// Отменяет регистрацию контроллера
        /// </summary>
        public void Dispose()
        {
            if (_registrationCookie != 0)
            {
                _runningObjectTable.Revoke(_registrationCookie);
                // Zeroing the cookie makes a second Dispose a no-op.
                _registrationCookie = 0;
            }
        }

        [DllImport("ole32.dll")]
        private static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable runningObjectTable);

        [DllImport("ole32.dll")]
        private static extern int CreateClassMoniker([In] ref Guid classId, out IMoniker moniker);
    }
}
