/*
 * Turns the time, position and satellite counts of each poll into bindable properties, with one
 * placeholder string per group that the view can show when the data is not usable. Polls do not
 * arrive through the messenger; the owning view model calls ProcessPollData. The only message
 * handled here is a debug-mode switch, which overwrites all three placeholders until the next poll
 * recomputes them.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Poll;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Monitoring
{
    internal class NavigationMonitoringBasicViewModel : ViewModelBase, INavigationMonitoringBasicViewModel
    {
        /// <summary>
        /// Coordinates whose absolute value does not exceed this threshold are treated as zero,
        /// meaning no fix.
        /// </summary>
        private const double SatelliteAccuracy = 0.0000009d;
        
        // ------------------------------------------------------------------------------------

        #region Public fields


        private DateTime _utcTime;
        public DateTime UtcTime
        {
            get
            {
                return _utcTime;
            }
            set
            {

                // DateTime.Equals compares ticks only, so a change of Kind alone raises no
                // notification.
                if (value.Equals(_utcTime))
                {
                    return;
                }

                _utcTime = value;
                RaisePropertyChanged("UtcTime");
            }
        }

        private byte _gpsSatellitesCount;
        public byte GpsSatellitesCount
        {
            get
            {
                return _gpsSatellitesCount;
            }
            set
            {
                if (value == _gpsSatellitesCount)
                {
                    return;
                }

                _gpsSatellitesCount = value;
                RaisePropertyChanged("GpsSatellitesCount");
            }
        }

        private byte _glonassSatellitesCount;
        public byte GlonassSatellitesCount
        {
            get
            {
                return _glonassSatellitesCount;
            }
            set
            {
                if (value == _glonassSatellitesCount)
                {
                    return;
                }

                _glonassSatellitesCount = value;
                RaisePropertyChanged("GlonassSatellitesCount");
            }
        }

        private double _latitude;
        public double Latitude
        {
            get
            {
                return _latitude;
            }
            set
            {
                // Unlike Longitude, this setter has no equality check, so every assignment raises
                // PropertyChanged, once per poll.
                _latitude = value;
                RaisePropertyChanged("Latitude");
            }
        }

        private double _longitude;
        public double Longitude
        {
            get
            {
                return _longitude;
            }
            set
            {
                if (value.Equals(_longitude))
                {
                    return;
                }

                _longitude = value;
                RaisePropertyChanged("Longitude");
            }
        }

        /// <summary>
        /// Null while the time is valid; otherwise holds the text shown in place of the time.
        /// </summary>
        private string _utcTimeNoDataString;
        public string UtcTimeNoDataString
        {
            get
            {
                return _utcTimeNoDataString;
            }
            set
            {
                if (value == _utcTimeNoDataString)
                {
                    return;
                }

                _utcTimeNoDataString = value;
                RaisePropertyChanged("UtcTimeNoDataString");
            }
        }

        private string _coordinatesNoDataString;
        public string CoordinatesNoDataString
        {
            get
            {
                return _coordinatesNoDataString;
            }
            set
            {
                if (value == _coordinatesNoDataString)
                {
                    return;
                }

                _coordinatesNoDataString = value;
                RaisePropertyChanged("CoordinatesNoDataString");
            }
        }

        private string _sattellitesCountNoDataString;
        public string SattellitesCountNoDataString
        {
            get
            {
                return _sattellitesCountNoDataString;
            }
            set
            {
                if (value == _sattellitesCountNoDataString)
                {
                    return;
                }

                _sattellitesCountNoDataString = value;
                RaisePropertyChanged("SattellitesCountNoDataString");
            }
        }

        /// <summary>
        /// Set on each poll but raises no PropertyChanged, so bindings to it do not refresh by
        /// themselves.
        /// </summary>
        public bool CoordinatesAreValid { get; private set; }
        
        #endregion

        // ------------------------------------------------------------------------------------

        #region Constructors

        public NavigationMonitoringBasicViewModel()
        {
            // Registered with a token and without the derived-messages argument, so only bool
            // messages sent with DebugModeStateSwitched arrive.
            Messenger.Default.Register<bool>(
                this, "DebugModeStateSwitched", OnDebugModeSwitched);
        }

        #endregion

        // ------------------------------------------------------------------------------------

        #region Private methods

        private void OnDebugModeSwitched(bool isDebugModeEnabled)
        {
            // Debug mode shows the not-available text, otherwise the no-data text. All three
            // placeholders get the same string, and each stays until ProcessPollData next rewrites
            // it.
            var noDataString = isDebugModeEnabled ? Resources.Converter_NotAvailable_Text : Resources.Converter_NoData_Text;
            UtcTimeNoDataString = noDataString;
            CoordinatesNoDataString = noDataString;
            SattellitesCountNoDataString = noDataString;
        }

        #endregion

        // ------------------------------------------------------------------------------------

        #region Public methods

        // ------------------------------------------------------------------------------------

        public void ProcessPollData(IPollData pollData)
        {
            if (pollData == null)
            {
                return;
            }

            // The property is set before validation, so the raw device time is stored and shown
            // even when judged invalid; the placeholder then marks it.
            UtcTime = pollData.UtcTime;
            var validDeviceTime = ValidateDeviceTime(UtcTime);
            // After a poll the placeholder is either null or the no-data text, whatever the debug
            // mode, replacing any not-available text set by the debug switch.
            UtcTimeNoDataString = validDeviceTime ? null : Resources.Converter_NoData_Text;

            Latitude = pollData.Latitude;
            Longitude = pollData.Longitude;
            CoordinatesAreValid = ValidateDeviceCoordinates(
                Latitude,
                Longitude);
            CoordinatesNoDataString = CoordinatesAreValid ? null : Resources.Converter_NoData_Text;

            GpsSatellitesCount = pollData.GpsSatellitesCount;
            GlonassSatellitesCount = pollData.GlonassSatellitesCount;
            // Satellite counts are never judged invalid: any poll clears their placeholder.
            if (SattellitesCountNoDataString != null)
            {
                SattellitesCountNoDataString = null;   
            }
        }
        
        #endregion

        // ------------------------------------------------------------------------------------

        #region Private methods

        private bool ValidateDeviceTime(DateTime utcTime)
        {
            // Years 1970 and 1 count as no data; year 1 is, for example, what default(DateTime)
            // holds.
            return utcTime.Year != 1970 && utcTime.Year != 0 && utcTime.Year != 1;
        }

        private bool ValidateDeviceCoordinates(double latitude, double longitude)
        {
            // Both coordinates must lie farther than the threshold from zero: 55.75 and 37.62
            // pass, while a latitude of 0.0000005 fails even with a valid longitude, as does any
            // point exactly on the equator or the prime meridian.
            return Math.Abs(latitude) > SatelliteAccuracy &&
                   Math.Abs(longitude) > SatelliteAccuracy;
        }

        #endregion

        // ------------------------------------------------------------------------------------
    }
}
