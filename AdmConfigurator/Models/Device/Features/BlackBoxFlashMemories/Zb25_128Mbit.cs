/*
 * Fixed parameters of one black-box flash chip: 32768 pages of 256 bytes, one service page, an
 * 85-second full-chip erase, a 3-byte group header, a 29-byte storage header and 1000 records per
 * group. Every value is a constant, so each instance reports the same figures.
 */
namespace AdmConfigurator.Models.Device.Features.BlackBoxFlashMemories
{
    internal class Zb25_128Mbit : IBlackBoxFlashMemory
    {
        public Zb25_128Mbit() { /* Do Nothing */ }
        public string Name
        {
            get
            {
                return "Zb25_128";
            }
        }

        public int PageSize
        {
            get
            {
                // Together with PagesCount, 32768 × 256 gives 8,388,608 bytes across all pages.
                return 256;
            }
        }

        public int PagesCount
        {
            get
            {
                return 32768;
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
                return 85;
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
