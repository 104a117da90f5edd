/*
 * Navigation monitoring view state: UTC time, GPS and GLONASS satellite counts, and coordinates.
 * ProcessPollData updates it from poll data, and CleanUp resets it. The NoData strings hold the
 * text for missing values, and CoordinatesAreValid is read-only.
 */
using System;

namespace AdmConfigurator.ViewModels.Monitoring
{
    using Models.Device.Commands.Poll;

    interface INavigationMonitoringBasicViewModel
	{
        DateTime UtcTime { get; set; }
        byte GpsSatellitesCount { get; set; }
        byte GlonassSatellitesCount { get; set; }
        double Latitude { get; set; }
        double Longitude { get; set; }
        bool CoordinatesAreValid { get; }

        string UtcTimeNoDataString { get; set; }
        string CoordinatesNoDataString { get; set; }
        string SattellitesCountNoDataString { get; set; }

        void ProcessPollData(IPollData pollData);
        void CleanUp();
    }
}
