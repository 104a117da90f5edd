/*
 * Lets the user pick a firmware file for flashing and reports its path through
 * FirmwareFileSelected. A path can come from an open-file dialog, a drag-and-drop, or a messenger
 * notice that downloaded firmware is ready. Dropped and downloaded files set a flag that makes any
 * later dialog result be discarded until Show resets it. The folder of the last dialog pick is
 * loaded from and saved to the user application settings through messenger notices, and Show and
 * Hide toggle IsDeviceSwitchedToFlashMode for the view.
 */
#region Usings And Aliases

using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using MahApps.Metro.Controls.Dialogs;

using Microsoft.Win32;

using Peldevio.Localization.Properties;

using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.MVVM.Dialogs;

#endregion

namespace AdmConfigurator.ViewModels.Update
{
    internal class UpdateFirmwareFileSelectViewModel : ViewModelBase, IFileSelectViewModel
    {
        #region Fields

        private bool _isDeviceSwitchedToFlashMode;
        private ICommand _openFirmwareFileCommand;
        private ICommand _dropFirmwareFileCommand;
        private readonly IMetroDialogManager    _metroDialogManager;
        private readonly IFirmwareUpdater       _firmwareUpdater;
        private string _currentFirmwareDirectory;
        /// <summary>
        /// True once a drop or download notice has delivered a file since the last Show;
        /// OpenFirmwareFile then discards its result.
        /// </summary>
        private bool _hasFirmwareFileDroppedAndProcessed;

        #endregion

        #region Events

        public event EventHandler<StringDataEventArgs> FirmwareFileSelected;

        #endregion

        #region Properties

        public bool IsDeviceSwitchedToFlashMode
        {
            get
            {
                return _isDeviceSwitchedToFlashMode;
            }
            set
            {
                if (value == _isDeviceSwitchedToFlashMode)
                {
                    return;
                }

                _isDeviceSwitchedToFlashMode = value;
                RaisePropertyChanged("IsDeviceSwitchedToFlashMode");
            }
        }

        public ICommand OpenFirmwareFileCommand
        {
            get
            {
                return _openFirmwareFileCommand 
                    ?? (_openFirmwareFileCommand = new RelayCommand(OpenFirmwareFile));
            }
        }

        public ICommand DropFirmwareFileCommand
        {
            get
            {
                // RelayCommand<DragEventArgs> expects the view to pass the drag arguments as the
                // command parameter.
                return _dropFirmwareFileCommand 
                    ?? (_dropFirmwareFileCommand = new RelayCommand<DragEventArgs>(OnDropFirmwareFile));
            }
        }

        #endregion
        #region Constructors

        public UpdateFirmwareFileSelectViewModel(IFirmwareUpdater firmwareUpdater, 
                                                 IMetroDialogManager metroDialogManager)
        {
            _firmwareUpdater = firmwareUpdater;
            _metroDialogManager = metroDialogManager;
            
            // Loading and saving work on the settings object carried by each message, so the
            // remembered folder moves in both directions through FirmwareDirectoryPath.
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);

            Messenger.Default.Register<string>(this, "AdmP50ActualFirmwareIsDownloadedAndReadyToFlash", true, OnAdmP50ActualFirmwareIsDownloadedAndReadyToFlash);
        }

        #endregion

        #region Methods

        public void Show()
        {
            _hasFirmwareFileDroppedAndProcessed = false;
            IsDeviceSwitchedToFlashMode = true;
        }

        public void Hide()
        {
            IsDeviceSwitchedToFlashMode = false;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Treats a downloaded firmware path like a dropped file: the flag makes a later dialog
        /// result be discarded until Show runs again, and the path is passed on without
        /// ValidateFirmwareFileName.
        /// </summary>
        private void OnAdmP50ActualFirmwareIsDownloadedAndReadyToFlash(string firmwarePath)
        {
            _hasFirmwareFileDroppedAndProcessed = true;
            RaiseFirmwareFileSelected(new StringDataEventArgs(firmwarePath));
        }

        private void OnUserApplicationSettingsLoading(IUserApplicationSettings settings)
        {
            _currentFirmwareDirectory = settings.FirmwareDirectoryPath;
        }

        private void OnUserApplicationSettingsSaving(IUserApplicationSettings settings)
        {
            settings.FirmwareDirectoryPath = _currentFirmwareDirectory;
        }

        private void OpenFirmwareFile()
        {
            // Opens in the remembered folder with the updater's file filter; a null result or an
            // earlier drop or download ends the method without changing the folder.
            OpenFileDialog dialog = _metroDialogManager.ShowOpenFileDialog(_firmwareUpdater.FirmwareFileFilter, _currentFirmwareDirectory);

            if (dialog == null
                || _hasFirmwareFileDroppedAndProcessed)
            {
                return;
            }

            // Only dialog picks update the remembered folder; dropped files do not.
            _currentFirmwareDirectory = Path.GetDirectoryName(dialog.FileName);

            RaiseFirmwareFileSelected(new StringDataEventArgs(dialog.FileName));
        }

        private async void OnDropFirmwareFile(DragEventArgs dragEventArgs)
        {
            // GetData yields the dropped paths as a string array, or null when the drag carries no
            // file list.
            string[] files = (string[])dragEventArgs.Data.GetData(DataFormats.FileDrop);
            if (files == null
                || files.Length == 0)
            {
                return;
            }

            // Only the first dropped path is considered; any others are ignored.
            string firstFile = files.First();
            if (_firmwareUpdater.ValidateFirmwareFileName(firstFile))
            {
                _hasFirmwareFileDroppedAndProcessed = true;
                RaiseFirmwareFileSelected(new StringDataEventArgs(firstFile));
            }
            else
            {
                // An invalid name shows a message dialog and raises nothing, leaving the flag as
                // it was.
                await _metroDialogManager.ShowMessageDialogAsync(Resources.Update_SelectedFirmware_IncorrectFileFormat_DialogTitle,
                    Resources.Update_SelectedFirmware_IncorrectFileFormat_DialogMessage, MessageBoxButton.OK);
            }
        }

        protected virtual void RaiseFirmwareFileSelected(StringDataEventArgs e)
        {
            EventHandler<StringDataEventArgs> handler = FirmwareFileSelected;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }
}
