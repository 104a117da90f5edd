/*
 * Holds CAN storage figures parsed from a device reply: total size, free space, maximum tag count
 * and tags remaining. The values are set only through the constructor.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    [CLSCompliant(false)]
    internal class CanStorageInformation
    {
        public uint TotalSize { get; private set; }

        public uint FreeSpace { get; private set; }

        public uint MaxTagCount { get; private set; }

        public uint RemainedTagCount { get; private set; }

        public CanStorageInformation(uint totalSize, uint freeSpace, uint maxTagCount, uint remainedTagCount)
        {
            TotalSize = totalSize;
            FreeSpace = freeSpace;
            MaxTagCount = maxTagCount;
            RemainedTagCount = remainedTagCount;
        }
    }
}
