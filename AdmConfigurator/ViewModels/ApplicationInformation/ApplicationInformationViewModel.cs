using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Update;
using AdmConfigurator.Models.Update.ChangeLog;
using AdmConfigurator.Models.Utilities;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.ApplicationInformation
{
    /// <summary>
    /// ViewModel информационного окна приложения
    /// </summary>
    internal class ApplicationInformationViewModel : ViewModelBase
    {
        /// <summary>
        /// Логгер ошибок
        /// </summary>
        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// Название и версия приложения
        /// </summary>
        private string _applicationNameAndVersion;

        /// <summary>
        /// Правообладатели
        /// </summary>
        private string _applicationPublisher;

        /// <summary>
        /// Доступно открытие журнала изменений приложения
        /// </summary>
        private bool _canOpenApplicationChangeLog;

        /// <summary>
        /// Команда открытия ченжлога приложения
        /// </summary>
        private ICommand _openApplicationChangeLogCommand;
        
        /// <summary>
        /// Служба диалогов
        /// </summary>
        private readonly IDialogService _dialogService;
        
        /// <summary>
        /// Менеджер диалогов MahApps
        /// </summary>
        private readonly IMetroDialogManager _metroDialogManager;

        /// <summary>
        /// Поставщик журнала изменений приложения
        /// </summary>
        private readonly IChangeLogProvider _applicationChangeLogProvider;
        
        /// <summary>
        /// The application service is used only here to build the version string and is not kept;
        /// the other three dependencies are stored for the change-log command.
        /// </summary>
        public ApplicationInformationViewModel(IApplicationService applicationService, 
                                               IDialogService dialogService, 
                                               IMetroDialogManager metroDialogManager,
                                               IChangeLogProvider applicationChangeLogProvider)
        {
            _dialogService = dialogService;
            _metroDialogManager = metroDialogManager;
            _applicationChangeLogProvider = applicationChangeLogProvider;

            // Starts enabled; after construction only OpenApplicationChangeLog changes it.
            CanOpenApplicationChangeLog = true;
            
            // Joins the localized name and the full version with one space, so a name "X" and a
            // version "1.2.3" give "X 1.2.3".
            ApplicationNameAndVersion = $"{Resources.Common_ApplicationName} {applicationService.FullApplicationVersion}";
            ApplicationPublisher = Resources.Common_CompanyCopyright;
        }

        /// <summary>
        /// Название и версия приложения
        /// </summary>
        public string ApplicationNameAndVersion
        {
            get { return _applicationNameAndVersion; }
            set
            {
                // The equality guard skips PropertyChanged when the same text is assigned again.
                if (value == _applicationNameAndVersion) return;
                _applicationNameAndVersion = value;
                RaisePropertyChanged("ApplicationNameAndVersion");
            }
        }

        /// <summary>
        /// Правообладатели
        /// </summary>
        public string ApplicationPublisher
        {
            get { return _applicationPublisher; }
            set
            {
                if (value == _applicationPublisher) return;
                _applicationPublisher = value;
                RaisePropertyChanged("ApplicationPublisher");
            }
        }

        /// <summary>
        /// Доступно открытие журнала изменений приложения
        /// </summary>
        public bool CanOpenApplicationChangeLog
        {
            get { return _canOpenApplicationChangeLog; }
            set
            {
                if (value == _canOpenApplicationChangeLog) return;
                _canOpenApplicationChangeLog = value;
                RaisePropertyChanged("CanOpenApplicationChangeLog");
            }
        }
        
        /// <summary>
        /// Команда открытия ченжлога приложения
        /// </summary>
        public ICommand OpenApplicationChangeLogCommand
        {
            get
            {
                // Created on first read and cached, so every read returns the same command
                // instance; no can-execute delegate is passed to it.
                return _openApplicationChangeLogCommand ?? (_openApplicationChangeLogCommand = new RelayCommand(o =>
                {
                    OpenApplicationChangeLog();
                }));
            }
        }

        /// <summary>
        /// Открывает журнал изменений приложения
        /// </summary>
        private async void OpenApplicationChangeLog()
        {
            // Records a failure so the generic error dialog can be shown after the finally block
            // has re-enabled the flag, not from inside the catch.
            bool isFailed = false;

            try
            {
                // Cleared first, so the flag reads false for the whole time the file check and any
                // dialog are in progress.
                CanOpenApplicationChangeLog = false;
                
                // The path is read from the provider on every call rather than cached in this
                // class.
                string changeLogFileName = _applicationChangeLogProvider.ChangeLogDownloadFilePath;
                
                // An unavailable file is not treated as an exception: it gets its own two-part
                // message and leaves isFailed false.
                if (FileHelper.CheckFileAvailable(changeLogFileName))
                {
                    await _dialogService.ShowChangeLogWindowAsync(UpdateType.Configurator, changeLogFileName);
                }
                else
                {
                    // The file-not-found text and the recommendation are joined by a single space
                    // into one message.
                    await ShowErrorMessageAsync($"{Resources.ApplicationSettings_ChangeLog_Configurator_FileNotFound_Message} " +
                                                $"{Resources.ApplicationSettings_ChangeLog_FileNotFound_Recommendation_Message}");
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from the path lookup, the file check and either dialog. This
                // includes one thrown while showing the not-found message, which is then followed
                // by the generic error dialog.
                _errorLogger.Error(ex, "Не удалось открыть ченжлог приложения");

                isFailed = true;
            }
            finally
            {
                // Runs on success, on the not-found path and after a caught exception, so the flag
                // is true again before the method goes on.
                CanOpenApplicationChangeLog = true;
            }

            // By this point the flag is already true again, so the error dialog appears with the
            // change log openable again.
            if (isFailed)
            {
                await ShowErrorMessageAsync(Resources.ApplicationSettings_ChangeLog_Exception_Message);
            }
        }

        /// <summary>
        /// Выводит сообщение об ошибке
        /// </summary>
        private async Task ShowErrorMessageAsync(string message)
        {
            // Every message shown by this class uses the same header and only an OK button.
            await _metroDialogManager.ShowMessageDialogAsync(Resources.ApplicationSettings_ChangeLog_DialogHeader, message, MessageBoxButton.OK);
        }
    }
}
