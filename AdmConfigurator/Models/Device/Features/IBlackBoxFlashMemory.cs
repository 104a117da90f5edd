/*
 * Read-only geometry and timing of a device's black-box flash chip: page layout, chip-erase time
 * and record header sizes.
 */
namespace AdmConfigurator.Models.Device.Features
{
	interface IBlackBoxFlashMemory
	{
		string Name { get; }
		int PageSize { get; }
		int PagesCount { get; }
		int ServicePagesCount { get; }
		int EraseChipTimeSec { get; }
		int BlackBoxGroupHeaderSize { get; }
		int BlackBoxStorageHeaderSize { get; }
		int BlackBoxRecordsInGroup { get; }
	}
}
