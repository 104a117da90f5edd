/*
 * Holds the three general track values (minimal move speed, distance, acceleration) for editing
 * and keeps them in step with a configuration through messenger broadcasts. A
 * "ConfigurationLoading" message copies the configuration's TrackSettings into the properties, and
 * a "ConfigurationSaving" message copies the properties back. Subclasses extend both handlers by
 * overriding them.
 */
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Track
{
  internal class TrackGeneralSettingsViewModelBase: ViewModelBase
  {
    [NotifyConfigurationChanged]
    public int MinimalMoveSpeed
    {
      get => _minimalMoveSpeed;
      // Raises PropertyChanged on every assignment, even when the value is unchanged.
      set
      {
        _minimalMoveSpeed = value;
        RaisePropertyChanged(nameof(MinimalMoveSpeed));
      }
    }
    [NotifyConfigurationChanged]
    public int Distance
    {
      get => _distance;
      set
      {
        _distance = value;
        RaisePropertyChanged(nameof(Distance));
      }
    }
    [NotifyConfigurationChanged]
    public int Acceleration
    {
      get => _acceleration;
      set
      {
        _acceleration = value;
        RaisePropertyChanged(nameof(Acceleration));
      }
    }

    /// <summary>
    /// Both registrations pass true, so messages whose type derives from or implements
    /// IConfiguration are delivered too; the token strings must match the ones the sender uses.
    /// </summary>
    public TrackGeneralSettingsViewModelBase(IConfigurationService configurationService) : base(configurationService)
    {
      Messenger.Default.Register<IConfiguration>(
        this, "ConfigurationLoading", true, OnConfigurationLoading);
      Messenger.Default.Register<IConfiguration>(
        this, "ConfigurationSaving", true, OnConfigurationSaving);
    }

    protected virtual void OnConfigurationLoading(IConfiguration configuration)
    {
      var settings = configuration.TrackSettings;
      // A configuration without TrackSettings leaves the current values untouched.
      if(settings != null)
      {
        MinimalMoveSpeed = settings.MinimalMoveSpeed;
        Distance = settings.Distance;
        Acceleration = settings.Acceleration;
      }
    }

    protected virtual void OnConfigurationSaving(IConfiguration configuration)
    {
      var settings = configuration.TrackSettings;
      if(settings != null)
      {
        settings.MinimalMoveSpeed = MinimalMoveSpeed;
        settings.Distance = Distance;
        settings.Acceleration = Acceleration;
      }
    }

    private int _minimalMoveSpeed;
    private int _distance;
    private int _acceleration;
  }
}
