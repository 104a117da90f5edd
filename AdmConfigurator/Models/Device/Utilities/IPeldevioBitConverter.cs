/*
 * A byte-order choice, and a reader that takes 8, 16 and 32-bit unsigned values from a buffer at a
 * position.
 */
namespace AdmConfigurator.Models.Device.Utilities
{
	enum Endianess
	{
		BigEndian,
		LittleEndian,
	}

    interface IPeldevioBitConverter
    {
        byte GetByte(byte[] buffer, int position);
        ushort GetUInt16(byte[] buffer, int position);
        uint GetUInt32(byte[] buffer, int position);
    }
}
