/*
 * Shows navigation status from each poll: speed, where the coordinates came from, and whether they
 * are fixed. It also hands the same poll to a child view model, created in the constructor, that
 * holds time, position and satellite counts. Polls arrive through the DevicePolled token, and
 * CleanUp is passed on to the child after the base cleanup.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Poll;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Monitoring
{
    internal class MonitoringNavigationViewModel : ViewModelBase
    {
        private INavigationMonitoringBasicViewModel _navigationMonitoringBasicViewModel;
        /// <summary>
        /// Typed as the interface so the child can be replaced; the setter compares with Equals, so
        /// assigning the same instance raises no notification.
        /// </summary>
        public INavigationMonitoringBasicViewModel NavigationMonitoringBasicViewModel
        {
            get
            {
                return _navigationMonitoringBasicViewModel;
            }
            set
            {
                if (Equals(value, _navigationMonitoringBasicViewModel))
                {
                    return;
                }

                _navigationMonitoringBasicViewModel = value;
                RaisePropertyChanged("NavigationMonitoringBasicViewModel");
            }
        }

        private ushort _speed;
        public ushort Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                if (value.Equals(_speed))
                {
                    return;
                }

                _speed = value;
                RaisePropertyChanged("Speed");
            }
        }

        private bool _areCoordinatesFixed;
        public bool AreCoordinatesFixed
        {
            get
            {
                return _areCoordinatesFixed;
            }
            set
            {
                if (value == _areCoordinatesFixed)
                {
                    return;
                }

                _areCoordinatesFixed = value;
                RaisePropertyChanged("AreCoordinatesFixed");
            }
        }

        private CoordinateSource _coordinateSource;
        public CoordinateSource CoordinateSource
        {
            get
            {
                return _coordinateSource;
            }
            set
            {
                if (value == _coordinateSource)
                {
                    return;
                }

                _coordinateSource = value;
                RaisePropertyChanged("CoordinateSource");
            }
        }


        public MonitoringNavigationViewModel()
        {
            // The child exists before the poll registration, so the first delivered poll already
            // has a target.
            NavigationMonitoringBasicViewModel = new NavigationMonitoringBasicViewModel();
            Messenger.Default.Register<IPollData>(this, "DevicePolled", true, OnDevicePolled);
        }

        public override void CleanUp()
        {
            base.CleanUp();
            // The null-conditional call covers a child property that has been set to null.
            NavigationMonitoringBasicViewModel?.CleanUp();
        }

        private void OnDevicePolled(IPollData pollData)
        {
            if (pollData == null)
            {
                return;
            }

            NavigationMonitoringBasicViewModel.ProcessPollData(pollData);

            Speed = pollData.Speed;
            var sf = pollData.StatusFlags;
            // The source is read as one of two: the GsmBaseStationsCoordinates flag selects base
            // stations, and any poll without that flag shows satellites.
            CoordinateSource = sf.HasFlag(StatusFlags.GsmBaseStationsCoordinates) ? 
                CoordinateSource.GsmBaseStations : CoordinateSource.GpsGlonassSatellites;
            // Follows the StayFixedCoordinates flag on every poll, so it returns to false as soon
            // as a poll lacks the flag.
            AreCoordinatesFixed = sf.HasFlag(StatusFlags.StayFixedCoordinates);
        }
    }
}
