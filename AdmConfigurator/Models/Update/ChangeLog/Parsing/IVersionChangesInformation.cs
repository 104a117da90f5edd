/*
 * One version's changelog record: the version string, a release date that may be null, change
 * texts grouped by ChangeType, and a detailed description link.
 */
namespace AdmConfigurator.Models.Update.ChangeLog.Parsing
{
    using System;
    using System.Collections.Generic;

    interface IVersionChangesInformation
    {
        string Version { get; }
        DateTime? ReleaseDate { get; }
        Dictionary<ChangeType, List<string>> Changes { get; }
        string DetailedDescriptionUrl { get; }
    }
}
