/*
 * States of a CAN bus scan, from before the first scan to result received or result error.
 */
namespace AdmConfigurator.ViewModels.Sensors.CanBus
{
    enum CanBusScanState
    {
        BeforeFirstScan,
        ScanRunning,
        ReceivingResult,
        ResultReceived,
        ReceivingResultError,
    }
}
