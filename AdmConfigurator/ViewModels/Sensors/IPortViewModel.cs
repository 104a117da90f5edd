/*
 * Port kinds, and a view model contract that reports which kind a port is.
 */
namespace AdmConfigurator.ViewModels.Sensors
{
    enum PortType { Rs485, Rs232, CanBus, Input, Output }

    interface IPortViewModel
    {
        PortType PortType { get; }
    }
}
