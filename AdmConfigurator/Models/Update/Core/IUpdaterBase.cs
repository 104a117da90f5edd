/*
 * Common base for updaters that gives each one its changelog provider.
 */
namespace AdmConfigurator.Models.Update.Core
{
    using ChangeLog;

    interface IUpdaterBase
    {
        IChangeLogProvider ChangeLogProvider { get; }
    }
}
