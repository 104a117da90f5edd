/*
 * Application-wide services: short and full version numbers, the local, temp, update and manual
 * folders, user settings load and save, window size and position persistence, performance counters
 * and the application mutex name.
 */
using System;
using System.Windows;

namespace AdmConfigurator.Models.Application.Service
{
    internal interface IApplicationService
    {
        void ResetAllToolTips();
        event EventHandler AllToolTipsReset;
        Version ShortApplicationVersion { get; }
        Version FullApplicationVersion { get; }
        bool IsAnimationEnabled { get; }
        string ApplicationLocalDirectory { get; }
        string TempDataDirectory { get; }
        string UpdatesPath { get; }
        string ManualDirectory { get; }
        void Initialize();
        void StartPerfomanceCounters();
        void StopPerfomanceCounters();
        void NotifyUserSettingsLoaded();
        void SaveUserSettings();
        /// <summary>
        /// Both values come back through out parameters, so the caller gets size and position from
        /// one call.
        /// </summary>
        void LoadWindowSize(out Size size, out Point position);
        void SaveWindowSize(Size size, Point position);
        string GetApplicationMutexName();
        IUserApplicationSettings UserApplicationSettings { get; }
        /// <summary>
        /// As a Lazy&lt;string&gt;, the agreement text is produced on the first Value read and
        /// reused afterwards.
        /// </summary>
        Lazy<string> LicenseAgreement { get; }
    }
}
