namespace AdmConfigurator.Models.Update.ChangeLog.Parsing
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Изменения одной версии из ченжлога (элемент JSON-массива ченжлога).
    /// </summary>
    internal class VersionChangesInformation : IVersionChangesInformation
    {
        /// <summary>
        /// Номер версии.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Дата выпуска версии.
        /// </summary>
        public DateTime? ReleaseDate { get; set; }

        /// <summary>
        /// Изменения версии по типам.
        /// </summary>
        public Dictionary<ChangeType, List<string>> Changes { get; set; }

        /// <summary>
        /// Ссылка на подробное описание версии.
        /// </summary>
        public string DetailedDescriptionUrl { get; set; }
    }
}
