namespace AdmConfigurator.Models.Device.Commands.Core.Binary
{
    /// <summary>
    /// Базовая бинарная команда
    /// </summary>
    internal abstract class BinaryCommand : CommandBase<byte[]>
    {
    }

    /// <summary>
    /// Бинарная команда c ответом
    /// </summary>
    /// <typeparam name="TAnswerData">Тип данных ответа</typeparam>
    internal abstract class BinaryCommand<TAnswerData> : CommandAnswerableBase<byte[], TAnswerData>
    {

    }
}
