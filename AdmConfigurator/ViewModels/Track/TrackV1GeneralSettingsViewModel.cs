/*
 * Adds the Angle value to the general track settings for devices that lack the TrackV2 feature.
 * Both overridden handlers check the feature map first and return at once when TrackV2 is present,
 * so in that case neither the inherited values nor Angle are loaded or saved. Otherwise the base
 * handler runs first and Angle is copied after it.
 */
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Track
{
  internal class TrackV1GeneralSettingsViewModel: TrackGeneralSettingsViewModelBase
  {
    [NotifyConfigurationChanged]
    public int Angle
    {
      get => _angle;
      set
      {
        _angle = value;
        RaisePropertyChanged(nameof(Angle));
      }
    }

    public TrackV1GeneralSettingsViewModel(IConfigurationService configurationService, IFeatureMap featureMap) : base(configurationService)
    {
      // The feature map is kept for the handlers, which query it on every message rather than once
      // at construction.
      _featureMap = featureMap;
      Messenger.Default.Register<IConfiguration>(
        this, "ConfigurationLoading", true, OnConfigurationLoading);
      Messenger.Default.Register<IConfiguration>(
        this, "ConfigurationSaving", true, OnConfigurationSaving);
    }

    protected override void OnConfigurationLoading(IConfiguration configuration)
    {
      if(_featureMap.HasFeature(FeatureType.TrackV2))
        return;

      base.OnConfigurationLoading(configuration);
      var settings = configuration.TrackSettings;
      if(settings != null)
      {
        Angle = settings.Angle;
      }
    }

    protected override void OnConfigurationSaving(IConfiguration configuration)
    {
      if(_featureMap.HasFeature(FeatureType.TrackV2))
        return;

      base.OnConfigurationSaving(configuration);
      var settings = configuration.TrackSettings;
      if(settings != null)
        settings.Angle = Angle;
    }

    private int _angle;
    private readonly IFeatureMap _featureMap;
  }
}
