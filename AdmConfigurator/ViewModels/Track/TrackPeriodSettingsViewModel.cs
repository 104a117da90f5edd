/*
 * Presents the track move and stay periods for editing and syncs them with a configuration through
 * the same two messenger tokens the general track settings use. Loading reads
 * TrackSettings.MovePeriod and StayPeriod into the properties, and saving writes them back. It
 * works apart from the general settings view model, and both edit different fields of the same
 * TrackSettings object.
 */
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Track
{
  internal class TrackPeriodSettingsViewModel: ViewModelBase
  {
    [NotifyConfigurationChanged]
    public int MovePeriod
    {
      get => _movePeriod;
      set
      {
        _movePeriod = value;
        RaisePropertyChanged(nameof(MovePeriod));
      }
    }

    [NotifyConfigurationChanged]
    public int StayPeriod
    {
      get => _stayPeriod;
      set
      {
        _stayPeriod = value;
        RaisePropertyChanged(nameof(StayPeriod));
      }
    }

    public TrackPeriodSettingsViewModel(IConfigurationService configurationService) : base(configurationService)
    {
      Messenger.Default.Register<IConfiguration>(
        this, "ConfigurationLoading", true, OnConfigurationLoading);
      Messenger.Default.Register<IConfiguration>(
        this, "ConfigurationSaving", true, OnConfigurationSaving);
    }

    /// <summary>
    /// These handlers are private, so unlike the general settings base they cannot be overridden; a
    /// null TrackSettings skips the copy.
    /// </summary>
    private void OnConfigurationLoading(IConfiguration configuration)
    {
      var settings = configuration.TrackSettings;
      if(settings != null)
      {
        MovePeriod = settings.MovePeriod;
        StayPeriod = settings.StayPeriod;
      }
    }

    private void OnConfigurationSaving(IConfiguration configuration)
    {
      var settings = configuration.TrackSettings;
      if(settings != null)
      {
        settings.MovePeriod = MovePeriod;
        settings.StayPeriod = StayPeriod;
      }
    }

    private int _movePeriod;
    private int _stayPeriod;
  }
}
