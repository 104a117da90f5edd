/*
 * Tracks the progress of a firmware update for display: whether the status panel is shown, whether
 * any step failed, which update method is used, and the state of four steps (select file,
 * download, prepare device, copy file). Callers report progress through SetUpdateStatus, which
 * routes a FirmwareUpdateStatusType to the matching step property and sets ErrorOccured on a Fail.
 * ResetState hides the panel, clears the error flag and puts every step back to Planned, and it
 * runs once at construction. All setters raise PropertyChanged only on a real change.
 */
using System;
using AdmConfigurator.Models.Update.Firmware;
using Peldevio.Localization;
using Peldevio.UI.Controls;

namespace AdmConfigurator.ViewModels.Update
{
  internal class UpdateFirmwareStatusViewModel: ViewModelBase, IStatusViewModel
  {
    public bool ShowUpdateStatus
    {
      get => _showUpdateStatus;
      set
      {
        if (value == _showUpdateStatus)
          return;

        _showUpdateStatus = value;
        RaisePropertyChanged(nameof(ShowUpdateStatus));
      }
    }

    public bool ErrorOccured
    {
      get => _errorOccured;
      set
      {
        if (_errorOccured == value)
          return;

        _errorOccured = value;
        RaisePropertyChanged(nameof(ErrorOccured));
      }
    }

    public FirmwareUpdateMethod UpdateMethod
    {
      get => _updateMethod;
      set
      {
        if (value == _updateMethod)
          return;

        _updateMethod = value;
        RaisePropertyChanged(nameof(UpdateMethod));
      }
    }

    public FirmwareUpdateStatus SelectFirmwareFileStepState
    {
      get => _selectFirmwareFileStepState;
      set
      {
        if (_selectFirmwareFileStepState == value)
          return;

        _selectFirmwareFileStepState = value;
        RaisePropertyChanged(nameof(SelectFirmwareFileStepState));
      }
    }
    public FirmwareUpdateStatus DownloadingActualFirmwareStepState
    {
      get => _downloadingActualFirmwareStepState;
      set
      {
        if (_downloadingActualFirmwareStepState == value)
          return;

        _downloadingActualFirmwareStepState = value;
        RaisePropertyChanged(nameof(DownloadingActualFirmwareStepState));
      }
    }
    public FirmwareUpdateStatus PrepareDeviceStepState
    {
      get => _prepareDeviceStepState;
      set
      {
        if (_prepareDeviceStepState == value)
          return;

        _prepareDeviceStepState = value;
        RaisePropertyChanged(nameof(PrepareDeviceStepState));
      }
    }
    public FirmwareUpdateStatus CopyFirmwareFileStepState
    {
      get => _copyFirmwareFileStepState;
      set
      {
        if (_copyFirmwareFileStepState == value)
          return;

        _copyFirmwareFileStepState = value;
        RaisePropertyChanged(nameof(CopyFirmwareFileStepState));
      }
    }

    public UpdateFirmwareStatusViewModel()
    {
      // Every value of FirmwareUpdateStatusType is captured once for ResetState to walk, so a
      // value that SetUpdateStatus does not map makes construction throw
      // ArgumentOutOfRangeException.
      _statusTypes = (FirmwareUpdateStatusType[]) Enum.GetValues(typeof(FirmwareUpdateStatusType));
      
      ResetState();
    }

    public void Show()
    {
      // Show and Hide only toggle visibility; step states are left as they are.
      ShowUpdateStatus = true;
    }

    public void Hide()
    {
      ShowUpdateStatus = false;
    }

    public void ResetState()
    {
      // UpdateMethod is not touched by the reset and keeps its last value.
      Hide();
      ErrorOccured = false;

      foreach(var statusType in _statusTypes)
        SetUpdateStatus(statusType, FirmwareUpdateStatus.Planned);
    }

    public void SetUpdateMethod(FirmwareUpdateMethod updateMethod)
    {
      UpdateMethod = updateMethod;
    }

    public void SetUpdateStatus(FirmwareUpdateStatusType updateStatusType, FirmwareUpdateStatus updateStatus)
    {
      // ErrorOccured is only ever set to true here and stays true until ResetState clears it; for
      // example, reporting Download as Fail and then Download as Planned leaves it true.
      if(updateStatus == FirmwareUpdateStatus.Fail)
        ErrorOccured = true;

      switch(updateStatusType)
      {
        case FirmwareUpdateStatusType.Download:
          DownloadingActualFirmwareStepState = updateStatus;
          break;
        case FirmwareUpdateStatusType.SelectFile:
          SelectFirmwareFileStepState = updateStatus;
          break;
        case FirmwareUpdateStatusType.PrepareDevice:
          PrepareDeviceStepState = updateStatus;
          break;
        case FirmwareUpdateStatusType.CopyFile:
          CopyFirmwareFileStepState = updateStatus;
          break;
        default:
          // ErrorOccured is set before the switch, so a Fail reported with an unmapped type still
          // sets it before this throws.
          throw new ArgumentOutOfRangeException(nameof(updateStatusType), updateStatusType, null);
      }
    }

    private bool _showUpdateStatus;
    private bool _errorOccured;
    private FirmwareUpdateMethod _updateMethod;
    private FirmwareUpdateStatus _selectFirmwareFileStepState;
    private FirmwareUpdateStatus _downloadingActualFirmwareStepState;
    private FirmwareUpdateStatus _prepareDeviceStepState;
    private FirmwareUpdateStatus _copyFirmwareFileStepState;
    private readonly FirmwareUpdateStatusType[] _statusTypes;
  }
}
