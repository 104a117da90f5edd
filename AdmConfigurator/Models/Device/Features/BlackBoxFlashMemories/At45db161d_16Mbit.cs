/*
 * Fixed parameters of one black-box flash chip: 4096 pages of 528 bytes, one service page, a
 * 20-second full-chip erase, a 3-byte group header, a 29-byte storage header and 1000 records per
 * group. Every value is a constant, so each instance reports the same figures.
 */
namespace AdmConfigurator.Models.Device.Features.BlackBoxFlashMemories
{
    internal class At45db161d_16Mbit : IBlackBoxFlashMemory
    {
        public At45db161d_16Mbit() { /* Do Nothing */ }
        public string Name
        {
            get
            {
                return "At45_16";
            }
        }

        public int PageSize
        {
            get
            {
                // Together with PagesCount, 4096 × 528 gives 2,162,688 bytes across all pages.
                return 528;
            }
        }

        public int PagesCount
        {
            get
            {
                return 4096;
            }
        }
        
        public int ServicePagesCount
        {
            get
            {
                return 1;
            }
        }
        
        public int EraseChipTimeSec
        {
            get
            {
                // In seconds, as the name states.
                return 20;
            }
        }
        
        public int BlackBoxGroupHeaderSize
        {
            get
            {
                return 3;
            }
        }
        
        public int BlackBoxStorageHeaderSize
        {
            get
            {
                return 29;
            }
        }
        
        public int BlackBoxRecordsInGroup
        {
            get
            {
                return 1000;
            }
        }
    }
}
