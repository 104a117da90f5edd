/*
 * Kinds of changelog entries: additions, improvements and fixes, plus None.
 */
namespace AdmConfigurator.Models.Update.ChangeLog.Parsing
{
    enum ChangeType
    {
        Add,
        Improve,
        Fix,
        None,
    }
}
