using System;
using AdmConfigurator.Models.Device.Utilities;

namespace AdmConfigurator.Models.Device.Commands.Poll.CanLog
{
    /// <summary>
    ///     CAN log container data
    /// </summary>
    internal class CanLogData
    {
        /// <summary>
        /// These are positions inside the enclosing packet. ParseRawData itself reads from the
        /// segment Offset and does not use them.
        /// </summary>
        public const int CanLogDataStartPosition = 69;
        public const int CanLogDataSignaturePosition = 67;
        public const int CanLogDataSignatureValue = 64;

        /// <summary> le converter  </summary>
        private readonly IPeldevioBitConverter _leConverter;

        /// <summary> FuelConsumption in liters  </summary>
        public uint FuelConsumption { get; set; }

        /// <summary> EngineSpeed in rpm  </summary>
        public uint EngineSpeed { get; set; }

        /// <summary> EngineTemperature in C, offset is -50  </summary>
        public uint EngineTemperature { get; set; }

        /// <summary> EngineWorkingTime in hours  </summary>
        public uint EngineWorkingTime { get; set; }

        /// <summary> Automobile odometer in km  </summary>
        public uint Odometer { get; set; }

        /// <summary> Fuel level in percents (5% increment)  </summary>
        public uint FuelLevel { get; set; }

        /// <summary> Axle nod 1 load (increment 100 kg)  </summary>
        public uint Load1 { get; set; }

        /// <summary> Axle nod 2 load (increment 100 kg)  </summary>
        public uint Load2 { get; set; }

        /// <summary> Axle nod 3 load (increment 100 kg)  </summary>
        public uint Load3 { get; set; }

        /// <summary> Axle nod 4 load (increment 100 kg)  </summary>
        public uint Load4 { get; set; }

        /// <summary> Axle nod 5 load (increment 100 kg)  </summary>
        public uint Load5 { get; set; }

        /// <summary> Reaper running time (and yield counter) (0-not running, 1sec pulse,255-to big value)  </summary>
        public uint ReaperTime { get; set; }

        /// <summary> Area cleaned (0.1 ha)  </summary>
        public uint AreaCleaned { get; set; }

        /// <summary> Harvest counter (centner)  </summary>
        public uint HarvestCount { get; set; }

        /// <summary> Grain wet (%)  </summary>
        public uint GrainWet { get; set; }

        /// <summary> Engine load (%)  </summary>
        public uint EngineLoad { get; set; }

        /// <summary> AdBlue consumption (l.)  </summary>
        public uint AdBlue { get; set; }

        /// <summary> State flags (Ignition, Handbrake etc.)  </summary>
        public CanLogStateFlags StateFlags { get; set; }

        /// <summary> Crash flags (TimeStamp, Airbag, I/O state)  </summary>
        public CanLogCrashFlags CrashFlags { get; set; }

        /// <summary> Agricultural vehicle flags  </summary>
        public CanLogAgriculturalVehicleFlags AgriculturalVehicleFlags { get; set; }


        /// <summary>
        ///     ctor
        /// </summary>
        /// <param name="canLogDataBytes"> can log container data bytes </param>
        /// <param name="leConverter"> le bytes converter </param>
        public CanLogData(ArraySegment<byte> canLogDataBytes, IPeldevioBitConverter leConverter)
        {
            // The converter must be assigned before ParseRawData, which reads every field through
            // it.
            _leConverter = leConverter;
            ParseRawData(canLogDataBytes);
        }


        /// <summary>
        ///     Parse raw CAN container bytes
        /// </summary>
        /// <param name="canLogDataBytes"> can log container data bytes </param>
        private void ParseRawData(ArraySegment<byte> canLogDataBytes)
        {
            // Reads the backing Array starting at Offset, and Count is never checked. The array
            // must therefore hold 62 bytes from Offset, with the last field at Offset+61.
            var data = canLogDataBytes.Array;
            var i = canLogDataBytes.Offset;

            // Автомобиль
            FuelConsumption = _leConverter.GetUInt32(data, i);
            // Every field after this one is preceded by one byte that is skipped. The scale is
            // applied below as a fixed factor instead of being read from that byte.
            i += 4;
            // --- 1 byte  (dividor [0.1])
            i += 1;
            // The raw byte is multiplied by 50, so 40 gives 2000 rpm. The maximum is 255*50 =
            // 12750.
            EngineSpeed = _leConverter.GetByte(data, i)*50u;
            i += 1;
            // --- 1 byte  (dividor [0.25])
            i += 1;
            // The value is stored raw with no offset subtracted here, so a reading of 90 is kept
            // as 90.
            EngineTemperature = _leConverter.GetByte(data, i);
            i += 1;
            // --- 1 byte (dividor [0.01])
            i += 1;
            // Multiplies in double and truncates, so 12345 gives 1234.
            EngineWorkingTime = (uint) (_leConverter.GetUInt32(data, i)*0.1);
            i += 4;
            // --- 1 byte (dividor [1])
            i += 1;
            Odometer = _leConverter.GetUInt32(data, i);
            i += 4;
            // --- 1 byte (dividor [512])
            i += 1;
            // The 16-bit raw value is multiplied by 0.1 and truncated, so 987 gives 98.
            FuelLevel = (uint) (_leConverter.GetUInt16(data, i)*0.1);
            i += 2;
            // --- 1 byte (dividor [1])
            i += 1;
            // The cast keeps any bits that have no named flag.
            StateFlags = (CanLogStateFlags) _leConverter.GetUInt16(data, i);
            i += 2;
            // --- 1 byte (dividor [1])
            i += 1;
            CrashFlags = (CanLogCrashFlags) _leConverter.GetUInt32(data, i);
            i += 4;
            // --- 1 byte (dividor [1])
            i += 1;
            // Each load is a raw byte times 100 kg, so 12 gives 1200 and the range is 0 to 25500.
            Load1 = _leConverter.GetByte(data, i)*100u;
            i += 1;
            // --- 1 byte (dividor [1])
            i += 1;
            Load2 = _leConverter.GetByte(data, i)*100u;
            i += 1;
            // --- 1 byte (dividor [1])
            i += 1;
            Load3 = _leConverter.GetByte(data, i)*100u;
            i += 1;
            // --- 1 byte (dividor [1])
            i += 1;
            Load4 = _leConverter.GetByte(data, i)*100u;
            i += 1;
            // --- 1 byte (dividor [1])
            i += 1;
            Load5 = _leConverter.GetByte(data, i)*100u;
            i += 1;
            // --- 1 byte (dividor [1])
            i += 1;
            // Multiplies by 0.1 and truncates, so 3605 gives 360.
            ReaperTime = (uint) (_leConverter.GetUInt32(data, i)*0.1);
            i += 4;
            // --- 1 byte (dividor [1])
            i += 1;
            AreaCleaned = (uint) (_leConverter.GetUInt32(data, i)*0.1);
            i += 4;
            // --- 1 byte (dividor [1])
            i += 1;
            // A raw value above 42,949,672 no longer fits in uint after being multiplied by 100.
            HarvestCount = _leConverter.GetUInt32(data, i)*100u;
            i += 4;
            // --- 1 byte (dividor [1])
            i += 1;
            // Multiplies by 0.2 and truncates, so 57 gives 11.
            GrainWet = (uint) (_leConverter.GetByte(data, i)*0.2);
            i += 1;
            // --- 1 byte (dividor [1])
            i += 1;
            // The raw byte is cast directly. Undefined bits are kept.
            AgriculturalVehicleFlags = (CanLogAgriculturalVehicleFlags) _leConverter.GetByte(data, i);
            i += 1;
            // --- 1 byte (dividor [1])
            i += 1;
            EngineLoad = _leConverter.GetByte(data, i);
            i += 1;
            // --- 1 byte (dividor [1])
            i += 1;
            // This last field is at Offset+61 and is not followed by a skipped byte.
            AdBlue = _leConverter.GetByte(data, i);
        }
    }
}
