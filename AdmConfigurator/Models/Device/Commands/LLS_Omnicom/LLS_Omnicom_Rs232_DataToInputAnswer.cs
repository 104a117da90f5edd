/*
 * Holds the two bytes parsed from an LLSTOIN reply, the sensor address and the replaced input
 * index, which are fixed once constructed.
 */
namespace AdmConfigurator.Models.Device.Commands.LLS_Omnicom
{
    class LLS_Omnicom_Rs232_DataToInputAnswer
    {
        public byte Address { get; private set; }
        public byte ReplacedInputIndex { get; private set; }

        public LLS_Omnicom_Rs232_DataToInputAnswer(byte replacedInputIndex, byte address)
        {
            ReplacedInputIndex = replacedInputIndex;
            Address = address;
        }
    }
}
