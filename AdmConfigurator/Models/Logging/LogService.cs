namespace AdmConfigurator.Models.Logging
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Threading.Tasks;
    using NLog;

    /// <summary>
    /// Сервис журналов программы: папка журналов из конфигурации NLog, архив свежих журналов для техподдержки,
    /// удаление старых журналов, трассировка обмена с устройством при записи конфигурации
    /// </summary>
    internal class LogService : ILogService
    {
        /// <summary>
        /// Переменная конфигурации NLog с папкой журналов
        /// </summary>
        private const string LogDirectoryVariableName = "logDirectory";

        /// <summary>
        /// Правило конфигурации NLog, пишущее обмен командами в журнал записи конфигурации
        /// </summary>
        private const string ConfigurationTraceRuleName = "ConfigurationTrace";

        /// <summary>
        /// Сколько дней хранятся журналы
        /// </summary>
        private static readonly TimeSpan MaxLogAge = TimeSpan.FromDays(30);

        private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");
        private readonly string _archiveDirectory;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="archiveDirectory">Папка, в которую складываются архивы журналов</param>
        public LogService(string archiveDirectory)
        {
            _archiveDirectory = archiveDirectory;
        }

        /// <summary>
        /// Папка журналов: в ней по папке на каждый день
        /// </summary>
        public string LogDirectory
        {
            get
            {
                // The variable holds an NLog layout, not a ready path, so it is rendered without
                // event data. GetFullPath then makes a relative result absolute against the
                // current directory.
                var layout = LogManager.Configuration.Variables[LogDirectoryVariableName];
                return Path.GetFullPath(layout.Render(LogEventInfo.CreateNullEvent()));
            }
        }

        /// <summary>
        /// Получить папку самых свежих журналов (папки дней названы по дате: yyyy-MM-dd)
        /// </summary>
        /// <returns>Путь к папке или null, если журналов нет</returns>
        public string GetRecentLogDirectory()
        {
            // If there is no log folder yet, there are no logs, and null is returned.
            if (!Directory.Exists(LogDirectory))
            {
                return null;
            }

            // Day folders are named yyyy-MM-dd, and these fixed-width names sort in date order. So
            // an ordinal descending sort puts the newest day first. An empty log folder gives
            // null.
            return Directory.GetDirectories(LogDirectory)
                .OrderByDescending(Path.GetFileName, StringComparer.Ordinal)
                .FirstOrDefault();
        }

        /// <summary>
        /// Упаковать папку самых свежих журналов в zip-архив
        /// </summary>
        /// <returns>Путь к архиву или null, если архив не создан</returns>
        public Task<string> CompressRecentLogDirectoryAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // Flushes first so buffered messages are on disk before the files are copied.
                    LogManager.Flush();

                    var recentLogDirectory = GetRecentLogDirectory();
                    if (recentLogDirectory == null)
                    {
                        return null;
                    }

                    // Does nothing if the folder already exists.
                    Directory.CreateDirectory(_archiveDirectory);
                    // The timestamp goes down to ten-millionths of a second so two archives made
                    // in the same second get different names. ZipArchiveMode.Create fails on an
                    // existing file.
                    var archivePath = Path.Combine(_archiveDirectory,
                        string.Format("Logs_{0}_{1:yyyyMMdd_HHmmss_fffffff}.zip", Path.GetFileName(recentLogDirectory), DateTime.Now));

                    using (var archive = ZipFile.Open(archivePath, ZipArchiveMode.Create))
                    {
                        // Only top-level files of the day folder are packed; subfolders are
                        // skipped.
                        foreach (var logFilePath in Directory.GetFiles(recentLogDirectory))
                        {
                            // Журналы открыты NLog на запись, поэтому читаем их с разрешением совместной записи
                            using (var logFile = new FileStream(logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                            using (var entry = archive.CreateEntry(Path.GetFileName(logFilePath)).Open())
                            {
                                logFile.CopyTo(entry);
                            }
                        }
                    }

                    return archivePath;
                }
                catch (Exception ex)
                {
                    // Any failure, such as a missing or locked file, is logged and turned into
                    // null. Callers check for null and never see an exception from here.
                    _errorLogger.Error(ex, "Не удалось упаковать журналы в архив");
                    return null;
                }
            });
        }

        /// <summary>
        /// Запустить удаление журналов старше срока хранения
        /// </summary>
        public void StartClearingOldLogs()
        {
            // The task is not returned, so the caller neither waits for the cleanup nor sees its
            // errors.
            Task.Run(() =>
            {
                if (!Directory.Exists(LogDirectory))
                {
                    return;
                }

                foreach (var directory in Directory.GetDirectories(LogDirectory))
                {
                    try
                    {
                        // Age is taken from the folder's last write time, not from its name. A
                        // folder untouched for more than 30 days is removed with all its contents.
                        if (DateTime.UtcNow - Directory.GetLastWriteTimeUtc(directory) > MaxLogAge)
                        {
                            Directory.Delete(directory, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The catch is per folder, so one folder that cannot be deleted does not
                        // stop the others.
                        _errorLogger.Error(ex, "Не удалось удалить старые журналы: {0}", directory);
                    }
                }
            });
        }

        /// <summary>
        /// Включить запись обмена командами в журнал записи конфигурации
        /// </summary>
        public void EnableConfigurationTraceLogging()
        {
            // Enables every level from Trace to Fatal on the rule. ReconfigExistingLoggers is
            // needed so that loggers already created pick up the change.
            LogManager.Configuration.FindRuleByName(ConfigurationTraceRuleName).EnableLoggingForLevels(LogLevel.Trace, LogLevel.Fatal);
            LogManager.ReconfigExistingLoggers();
        }

        /// <summary>
        /// Выключить запись обмена командами в журнал записи конфигурации
        /// </summary>
        public void DisableConfigurationTraceLogging()
        {
            // Disables the same level range. The loggers are reconfigured again for the same
            // reason.
            LogManager.Configuration.FindRuleByName(ConfigurationTraceRuleName).DisableLoggingForLevels(LogLevel.Trace, LogLevel.Fatal);
            LogManager.ReconfigExistingLoggers();
        }
    }
}
