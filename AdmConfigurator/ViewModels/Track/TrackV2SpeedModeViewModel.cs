/*
 * Holds the angle and crosstrack values for one TrackV2 speed mode, identified by the integer
 * index it is created with. That index is both kept as ModeIndex and cast to the TrackV2SpeedMode
 * enum for Mode.
 */
using AdmConfigurator.Models.Configuration.Service;

namespace AdmConfigurator.ViewModels.Track
{
  internal class TrackV2SpeedModeViewModel: ViewModelBase
  {
    public TrackV2SpeedMode Mode
    {
      get => _mode;
      set
      {
        // Unlike Angle and Crosstrack, Mode raises PropertyChanged only when the value actually
        // changes.
        if(value == _mode)
          return;

        _mode = value;
        RaisePropertyChanged(nameof(Mode));
      }
    }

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

    [NotifyConfigurationChanged]
    public int Crosstrack
    {
      get => _crosstrack;
      set
      {
        _crosstrack = value;
        RaisePropertyChanged(nameof(Crosstrack));
      }
    }

    public int ModeIndex { get; }

    public TrackV2SpeedModeViewModel(IConfigurationService configurationService, int modeIndex) : base(configurationService)
    {
      Mode = (TrackV2SpeedMode) modeIndex;
      ModeIndex = modeIndex;
    }

    private TrackV2SpeedMode _mode;
    private int _angle;
    private int _crosstrack;
  }
}
