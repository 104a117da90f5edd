/*
 * Polls the device service for an IMEI and broadcasts it as an "ImeiUpdated" message once a usable
 * value arrives. Start tries immediately and, if that fails, runs a dispatcher timer that retries
 * every five seconds until an attempt succeeds. Stop halts polling and broadcasts an empty string.
 * Entering debug mode pauses polling and leaving it restarts it, unless an IMEI has already been
 * received.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using AdmConfigurator.Models.Device;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Timers
{
    internal class ImeiTimer : IUserInterfaceTimer
    {
        private const int ImeiRetreiveTimeout = 5 * 1000; // 5 сек

        private readonly IDeviceService _deviceService;
        private readonly DispatcherTimer _imeiRetrieveTimer;
        /// <summary>
        /// Becomes true after a successful retrieval and is reset by Stop. While it is set,
        /// debug-mode switches are ignored.
        /// </summary>
        private bool _isImeiReceived;
        /// <summary>
        /// Matches strings made only of zeros, such as "000", which count as no IMEI.
        /// </summary>
        private readonly Regex _zeroImeiRegex = new Regex("^0+$");

        public ImeiTimer(IDeviceService deviceService)
        {
            _isImeiReceived = false;
            _deviceService = deviceService;
            _imeiRetrieveTimer = new DispatcherTimer(DispatcherPriority.Normal);
            _imeiRetrieveTimer.Interval = TimeSpan.FromMilliseconds(ImeiRetreiveTimeout);
            _imeiRetrieveTimer.Tick += ImeiRetrieveTimerTick;
            Messenger.Default.Register<bool>(this, "DebugModeStateSwitched", OnDebugModeStateSwitched);
        }

        private void OnDebugModeStateSwitched(bool isDebugModeEnabled)
        {
            if (_isImeiReceived)
                return;

            // Останавливаем таймер только в режиме отладки.
            if (isDebugModeEnabled)
            {
                _imeiRetrieveTimer.Stop();
            }
            // Если выходим из режима дебага, запускаем таймер опять.
            else
            {
                Start();
            }
        }

        public void Init()
        {
        }

        /// <summary>
        /// Because this is async void the caller does not wait. One attempt is made right away, and
        /// the timer only starts if it fails.
        /// </summary>
        public async void Start()
        {
            _isImeiReceived = await RetreiveImeiAsync();
            if (!_isImeiReceived)
            {
                _imeiRetrieveTimer.Start();
            }
        }

        public void Stop()
        {
            _imeiRetrieveTimer.Stop();
            // The empty string is broadcast on the same token so receivers drop the previous IMEI;
            // the flag reset lets a later Start poll again.
            Messenger.Default.Send(string.Empty, "ImeiUpdated");
            _isImeiReceived = false;
        }

        private async void ImeiRetrieveTimerTick(object sender, EventArgs eventArgs)
        {
            _isImeiReceived = await RetreiveImeiAsync();
            if (!_isImeiReceived)
                return;

            // Polling stops only after a usable IMEI; failed ticks simply wait for the next
            // interval.
            _imeiRetrieveTimer.Stop();
        }

        private async Task<bool> RetreiveImeiAsync()
        {
            var imei = await _deviceService.GetImeiAsync();
            // Null, blank or all-zero replies count as failure and send no message.
            if (!string.IsNullOrWhiteSpace(imei) && !CheckImeiIsZero(imei))
            {
                Messenger.Default.Send(imei, "ImeiUpdated");
                return true;
            }

            return false;
        }

        private bool CheckImeiIsZero(string imei)
        {
            return _zeroImeiRegex.IsMatch(imei);
        }
    }
}
