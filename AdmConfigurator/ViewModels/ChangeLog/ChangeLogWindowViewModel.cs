/*
 * Builds the data for a change-log window from a change-log file and updates one animation flag
 * while the window is open. The constructor picks a firmware or configurator parser from the
 * update type and parses the file. It puts the first parsed entry into LastChangesHeader and
 * LastChangesContent, and every later entry into PreviousChangesContent. All paragraphs and lists
 * get their styles by key from one resource dictionary loaded from XAML. Each detailed-description
 * hyperlink runs one shared command, which opens absolute http or https addresses through the
 * shell and shows an error dialog for anything else. The messenger keeps IsAnmiationEnabled in
 * step with later setting changes.
 */
namespace AdmConfigurator.ViewModels.ChangeLog
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;

    using AdmConfigurator.Models.Update;
    using AdmConfigurator.Models.Update.ChangeLog.Parsing;
    using AdmConfigurator.Models.Update.Configurator;
    using AdmConfigurator.Models.Update.Firmware;
    using AdmConfigurator.MVVM;
    using AdmConfigurator.MVVM.Dialogs;

    using GalaSoft.MvvmLight.Messaging;

    using MahApps.Metro.Controls.Dialogs;

    using Peldevio.Localization.Properties;
    using Peldevio.UI.Styles;

    using Newtonsoft.Json;

    using NLog;

    /// <summary>
    /// Typical View model for CL window
    /// </summary>
    internal class ChangeLogWindowViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Название последних изменений
        /// </summary>
        private string _lastChangesHeader;
        
        /// <summary>
        /// Изменения для последней версии
        /// </summary>
        private FlowDocument _lastChangesContent;

        /// <summary>
        /// Содержимое для предыдущих изменений
        /// </summary>
        private FlowDocument _previousChangesContent;

        /// <summary>
        /// Set only by FormatChanges: true when the parsed list had more than one entry, so
        /// PreviousChangesContent has content.
        /// </summary>
        private bool _hasPreviousChanges;

        private bool _isAnmiationEnabled;

        /// <summary>
        /// Backing field for the lazily created command; it stays null until
        /// OpenDetailedDescriptionCommand is first read.
        /// </summary>
        private ICommand _openDetailedDescriptionCommand;

        /// <summary>
        /// Named logger that receives any exception thrown while opening a detailed-description
        /// link.
        /// </summary>
        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// Тип списка изменений
        /// </summary>
        private readonly UpdateType _updateType;

        /// <summary>
        /// Менеждер для показа диалога с ошибкой
        /// </summary>
        private readonly IMetroDialogManager _metroDialogManager;

        /// <summary>
        /// Ресурсы для формирования представления изменений 
        /// </summary>
        private readonly SharedResourceDictionary _flowDocumentResources;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="metroDialogManager">Metro dialog manager</param>
        /// <param name="updateType">Тип обновления</param>
        /// <param name="changeLogFilePath">Путь к файлу со списком изменений</param>
        /// <param name="isAnimationEnabled">Флаг, задающий включена ли анимация</param>
        public ChangeLogWindowViewModel(IMetroDialogManager metroDialogManager, UpdateType updateType, string changeLogFilePath, 
            bool isAnimationEnabled)
        {
            // The update type, dialog manager and style dictionary are assigned before parsing
            // because FormatChanges reads _updateType for the header and calls GetStyle for every
            // block it adds.
            _updateType = updateType;
            _metroDialogManager = metroDialogManager;
            _flowDocumentResources = CreateFlowDocumentResources();

            // Both documents must exist before FormatChanges runs, because the Format and Add
            // methods append blocks to them and never create them.
            PreviousChangesContent = new FlowDocument();
            LastChangesContent = new FlowDocument();
            IsAnmiationEnabled = isAnimationEnabled;
            // The parser is chosen by update type; its result goes straight to FormatChanges,
            // which also removes the first entry from this list.
            var changesList = CreateChangeLogParser(_updateType).Parse(changeLogFilePath);
            FormatChanges(changesList);

            // Messages of type bool sent on the default messenger with this token update
            // IsAnmiationEnabled through OnAnimationSettingsChanged.
            Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
        }

        #region Properties

        /// <summary>
        /// Actual changes list header
        /// </summary>
        public string LastChangesHeader
        {
            get
            {
                return _lastChangesHeader;
            }
            set
            {
                // Equal values return early, so bindings are notified only on a real change.
                if (value == _lastChangesHeader)
                {
                    return;
                }
                _lastChangesHeader = value;
                RaisePropertyChanged("LastChangesHeader");
            }
        }

        /// <summary>
        /// Changes for the last (actual) version
        /// </summary>
        public FlowDocument LastChangesContent
        {
            get
            {
                return _lastChangesContent;
            }
            set
            {
                // FlowDocument is a DependencyObject, so Equals here compares references:
                // assigning the same instance raises no notification.
                if (Equals(value, _lastChangesContent)) return;
                _lastChangesContent = value;
                RaisePropertyChanged("LastChangesContent");
            }
        }

        public FlowDocument PreviousChangesContent
        {
            get
            {
                return _previousChangesContent;
            }
            set
            {
                if (Equals(value, _previousChangesContent)) return;
                _previousChangesContent = value;
                RaisePropertyChanged("PreviousChangesContent");
            }
        }

        /// <summary>
        /// Has application any another changes for previous versions
        /// </summary>
        public bool HasPreviousChanges
        {
            get
            {
                return _hasPreviousChanges;
            }
            set
            {
                if (value == _hasPreviousChanges)
                {
                    return;
                }
                _hasPreviousChanges = value;
                RaisePropertyChanged("HasPreviousChanges");
            }
        }

        /// <summary>
        /// Is animation enabled
        /// </summary>
        public bool IsAnmiationEnabled
        {
            get
            {
                return _isAnmiationEnabled;
            }
            set
            {
                if (value == _isAnmiationEnabled)
                {
                    return;
                }
                _isAnmiationEnabled = value;
                RaisePropertyChanged("IsAnmiationEnabled");
            }
        }

        /// <summary>
        /// Возвращает команду, которая открывает детальное описание
        /// </summary>
        public ICommand OpenDetailedDescriptionCommand
        {
            get
            {
                // Created on first read and then cached, so every hyperlink built by
                // FormatDetailedDescriptionLink shares this one command instance.
                return _openDetailedDescriptionCommand ?? (_openDetailedDescriptionCommand = new RelayCommand(OpenDetailedDescription, null));
            }
        }

        #endregion

        #region Private methods

        private void OnAnimationSettingsChanged(bool isAnimationEnabled)
        {
            // Goes through the property setter, so the view is notified only when the flag
            // actually changes.
            IsAnmiationEnabled = isAnimationEnabled;
        }

        /// <summary>
        /// Builds one hard-coded entry with every field filled and writes it as JSON to the given
        /// path.
        /// </summary>
        private void GenerateConfiguratorChangeLogJson(string configuratorChangeLogTestPath)
        {
            var changeInformation = new VersionChangesInformation
                {
                    Version = "2.1.0",
                    ReleaseDate = new DateTime(2016, 9, 1),
                    DetailedDescriptionUrl = "http://vendor.example/technical-support/configurator210",
                    Changes = new Dictionary<ChangeType, List<string>>
                        {
                            { ChangeType.Add, 
                                new List<string> {
                                "Возможность работы с CAN-шиной.", 
                                "Мониторинг параметров сканера CAN-шины «CANlog».", 
                                "Настройка взаимодействия терминалов с RFID-считывателями ADM20.", 
                                "Настройка режимов импульсных входов." } },
                            { ChangeType.Improve, 
                                new List<string> { "Перекомпоновано основное меню и панель уведомлений" } },
                            { ChangeType.Fix, 
                                new List<string>
                                    {
                                        "Во избежание недопониманий 2-ая SIM-карта для устройств ADM100/ADM300 названа как SIM-чип",
                                        "В установщике исправлена ошибка, связанная с проверкой запущенного приложения в момент установки.",
                                        "Прекращено удаление драйверов устройств после установки приложения - теперь они сохраняются в каталоге «Drivers», находящемся в каталоге с установленным приложением.", 
                                        "Добавлены диагностические сообщения при чтении/записи/сохранении/загрузке конфигурации."} }
                        }
                };

            // The entry is wrapped in a list so that the file holds a JSON array, which matches
            // the list type read back below.
            var jsonString = JsonConvert.SerializeObject(new List<VersionChangesInformation> { changeInformation }, Formatting.Indented);
            File.WriteAllText(configuratorChangeLogTestPath, jsonString);

            // The result is discarded: reading the file back only checks that the written JSON
            // deserializes into the same type, and any error surfaces as an exception.
            JsonConvert.DeserializeObject<List<VersionChangesInformation>>(File.ReadAllText(configuratorChangeLogTestPath));
        }

        /// <summary>
        /// Turns the parsed entries into the two documents. The first entry is treated as the
        /// current version, and all others are appended in list order below it.
        /// </summary>
        private void FormatChanges(List<IVersionChangesInformation> changeList)
        {
            // A null or empty list leaves both documents empty, LastChangesHeader null and
            // HasPreviousChanges false.
            if (changeList == null || changeList.Count == 0)
            {
                return;
            }

            // For example, three entries set this to true; entries two and three then go to
            // PreviousChangesContent.
            HasPreviousChanges = changeList.Count > 1;

            var actualChanges = changeList.First();
            LastChangesHeader = FormatActualChangesHeader(actualChanges);
            FormatReleaseDate(actualChanges.ReleaseDate, LastChangesContent);
            FormatDetailedDescriptionLink(actualChanges.DetailedDescriptionUrl, LastChangesContent);
            FormatVersionChangesContent(actualChanges, LastChangesContent);

            // This changes the caller's list: it loses its first element, so the loop below visits
            // only the older versions.
            changeList.Remove(actualChanges);

            // Older entries get a version header paragraph of their own, because they share one
            // document; the current entry's version appears only in LastChangesHeader.
            foreach (var versionInformation in changeList)
            {
                FormatChangesHeader(versionInformation.Version, PreviousChangesContent);
                FormatReleaseDate(versionInformation.ReleaseDate, PreviousChangesContent);
                FormatDetailedDescriptionLink(versionInformation.DetailedDescriptionUrl, PreviousChangesContent);
                FormatVersionChangesContent(versionInformation, PreviousChangesContent);
            }
        }

        /// <summary>
        /// Any update type other than Configurator uses the firmware text. The result is that text
        /// followed by a space and the version string.
        /// </summary>
        private string FormatActualChangesHeader(IVersionChangesInformation actualChanges)
        {
            string updateHeader = _updateType == UpdateType.Configurator
                                      ? Resources.ChangeLog_ActualConfiguratorVersion_Text
                                      : Resources.ChangeLog_ActualFirmwareVersion_Text;
            return string.Format("{0} {1}", updateHeader, actualChanges.Version);
        }

        private void FormatChangesHeader(string versionString, FlowDocument document)
        {
            // The text is the localized version label, a space and the version string, styled by
            // the VersionHeaderParagraph key.
            var paragraph = new Paragraph(new Run(string.Format("{0} {1}", Resources.ChangeLog_Version_Header, versionString)))
                                {
                                    Style = GetStyle("VersionHeaderParagraph")
                                };
            document.Blocks.Add(paragraph);
        }

        private void FormatDetailedDescriptionLink(string detailedDescriptionUrl, FlowDocument document)
        {
            // A missing URL adds no paragraph at all, so no empty link line is shown.
            if (detailedDescriptionUrl == null)
            {
                return;
            }
            // The URL must be an absolute URI string: new Uri throws for a relative or malformed
            // one, and the exception leaves the constructor. The same string is passed as
            // CommandParameter so that OpenDetailedDescription receives it.
            var paragraph = new Paragraph(new Hyperlink(new Run(Resources.ChangeLog_DetailedDescription_Header))
                                              {
                                                  NavigateUri = new Uri(detailedDescriptionUrl),
                                                  Command = OpenDetailedDescriptionCommand,
                                                  CommandParameter = detailedDescriptionUrl,
                                                  
                                                  // Поставил NULL для того, чтобы убрать стандартное меню у гиперссылки
                                                  // (стандартный вид - копировать ссылку/копировать текст ссылки и т.п.)
                                                  ContextMenu = null
                                              })
                                {
                                    Style = GetStyle("SecondLevelParagraph")
                                };
            document.Blocks.Add(paragraph);
        }

        private void FormatReleaseDate(DateTime? releaseDate, FlowDocument document)
        {
            // A missing date adds no paragraph.
            if (releaseDate == null)
            {
                return;
            }
            // The date is written as two-digit day, two-digit month and four-digit year, separated
            // by dots, after the localized label and a colon, with a closing period.
            var paragraph = new Paragraph(new Run(string.Format("{0}: {1:dd.MM.yyyy}.", Resources.ChangeLog_ReleaseDate_Header, 
                    releaseDate.Value)))
                {
                    Style = GetStyle("ReleaseDateParagraph")
                };
            document.Blocks.Add(paragraph);
        }

        /// <summary>
        /// Walks every ChangeType in the order Enum.GetValues returns them (ascending underlying
        /// value), so sections follow the enum order whatever order the file used.
        /// </summary>
        private void FormatVersionChangesContent(IVersionChangesInformation versionChangesInformation, FlowDocument document)
        {
            foreach (ChangeType changesType in Enum.GetValues(typeof(ChangeType)))
            {
                List<string> changesOfType;
                // Types that have no key in the dictionary are skipped, so they get no header. A
                // key with an empty list still gets a header and an empty list.
                if (!versionChangesInformation.Changes.TryGetValue(changesType, out changesOfType))
                {
                    continue;
                }

                // Entries of type None are added as plain paragraphs without a heading and without
                // list markers.
                if (changesType == ChangeType.None)
                {
                    foreach (var change in changesOfType)
                    {
                        AddChangeToDocument(change, document);
                    }
                    continue;
                }

                
                // Only Add, Improve and Fix reach this point. Any other ChangeType that has
                // entries would make GetChangeTypeHeader throw.
                var changeTypeHeader = GetChangeTypeHeader(changesType);
                AddChangeTypeHeader(changeTypeHeader, document);

                // One List block per change type; each change becomes one ListItem in it.
                var list = new List
                               {
                                   Style = GetStyle("ChangesList")
                               };

                foreach (var change in changesOfType)
                {
                    AddChangeToList(change, list);
                }
                document.Blocks.Add(list);
            }
        }

        /// <summary>
        /// Maps a change type to its localized section title. Any value other than Add, Improve or
        /// Fix throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetChangeTypeHeader(ChangeType changeType)
        {
            switch (changeType)
            {
                case ChangeType.Add:
                    return Resources.ChangeLog_ChangesType_Add_Header;
                case ChangeType.Improve:
                    return Resources.ChangeLog_ChangesType_Improve_Header;
                case ChangeType.Fix:
                    return Resources.ChangeLog_ChangesType_Fix_Header;
                default:
                    throw new ArgumentOutOfRangeException("changeType", changeType, null);
            }
        }

        private void AddChangeTypeHeader(string headerName, FlowDocument document)
        {
            // A colon is appended to the title, and the paragraph is styled by the
            // ChangeTypeHeaderParagraph key.
            var paragraph = new Paragraph(new Run(string.Format("{0}:", headerName)))
                                {
                                    Style = GetStyle("ChangeTypeHeaderParagraph")
                                };
            document.Blocks.Add(paragraph);
        }

        private void AddChangeToDocument(string change, FlowDocument document)
        {
            // Used only for changes of type None; the paragraph is styled by the ChangeParagraph
            // key.
            var paragraph = new Paragraph(new Run(change))
                                {
                                    Style = GetStyle("ChangeParagraph")
                                };
            document.Blocks.Add(paragraph);
        }

        private void AddChangeToList(string change, List list)
        {
            // The inner paragraph and the list item have separate styles (ChangesParagraphBase and
            // ChangeListItem), so text and bullet layout can be set apart.
            var listItem = new ListItem(new Paragraph(new Run(change))
                                            {
                                                Style = GetStyle("ChangesParagraphBase")
                                            })
                               {
                                   Style = GetStyle("ChangeListItem")
                               };
            list.ListItems.Add(listItem);
        }

        /// <summary>
        /// Handler for the hyperlink command; the parameter is the URL string set in
        /// FormatDetailedDescriptionLink. Because it is async void, the catch below is the only
        /// place its exceptions are handled; they are logged and not rethrown.
        /// </summary>
        private async void OpenDetailedDescription(object parameter)
        {
            try
            {
                var link = parameter as string;
                Uri linkUri;
                // Only an absolute http or https address is launched. A null parameter, a relative
                // path or another scheme such as ftp shows the error dialog instead.
                if (link != null && Uri.TryCreate(link, UriKind.Absolute, out linkUri)
                    && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                {
                    // UseShellExecute hands the address to the shell, which opens it in the
                    // default browser.
                    Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
                }
                else
                {
                    await _metroDialogManager.ShowMessageDialogAsync(
                        Resources.ChangeLog_OpenDetailedDescriptionError_Dialog_Header,
                        Resources.ChangeLog_OpenDetailedDescriptionError_Dialog_Message, MessageBoxButton.OK);
                }
            }
            catch (Exception e)
            {
                // Errors from starting the process or showing the dialog are only logged; the user
                // sees nothing further.
                _errorLogger.Error(e);
            }
        }

        private SharedResourceDictionary CreateFlowDocumentResources()
        {
            // The dictionary is loaded from a relative XAML path; every style key used by GetStyle
            // must be defined in that file.
            return new SharedResourceDictionary
                            {
                                Source = new Uri("../../Views/ChangeLog/ChangesInformationResources.xaml", UriKind.Relative)
                            };
        }

        private IChangeLogParser CreateChangeLogParser(UpdateType updateType)
        {
            // Only Firmware gets the firmware parser; every other update type uses the
            // configurator parser.
            if (updateType == UpdateType.Firmware)
            {
                return new FirmwareChangeLogParser();
            }
            return new ConfiguratorChangeLogParser();
        }

        private Style GetStyle(string key)
        {
           // The indexer gives null for a missing key, and the as cast gives null for a non-Style
           // value; either way the element keeps its default style and no error is raised.
           return _flowDocumentResources[key] as Style;
        }

        #endregion
    }
}
