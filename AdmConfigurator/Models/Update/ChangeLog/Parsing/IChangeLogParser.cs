/*
 * Turns the changelog file at a path into a list of per-version change records.
 */
namespace AdmConfigurator.Models.Update.ChangeLog.Parsing
{
    using System.Collections.Generic;

    interface IChangeLogParser
    {
        List<IVersionChangesInformation> Parse(string changeLogFilePath);
    }
}
