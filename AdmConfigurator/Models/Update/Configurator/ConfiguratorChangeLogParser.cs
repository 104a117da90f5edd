/*
 * Reads a change log file as JSON into a list of VersionChangesInformation objects and returns
 * them through the IVersionChangesInformation interface. A path to a file that does not exist
 * throws InvalidOperationException before any reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdmConfigurator.Models.Update.ChangeLog.Parsing;
using Newtonsoft.Json;

namespace AdmConfigurator.Models.Update.Configurator
{
    internal class ConfiguratorChangeLogParser : IChangeLogParser
    {
        public List<IVersionChangesInformation> Parse(string changeLogFilePath)
        {
            if (!File.Exists(changeLogFilePath))
            {
                throw new InvalidOperationException("Не возможнот распарсить содержимое ченжлога, когда не задан путь к файлу");
            }

            var changeLogString = File.ReadAllText(changeLogFilePath);
            var changeLogInformation = JsonConvert.DeserializeObject<List<VersionChangesInformation>>(changeLogString);

            // Cast is needed because List<VersionChangesInformation> cannot be returned as
            // List<IVersionChangesInformation>. A file holding only null gives a null list, and
            // Cast then throws.
            return changeLogInformation.Cast<IVersionChangesInformation>().ToList();
        }
    }
}
