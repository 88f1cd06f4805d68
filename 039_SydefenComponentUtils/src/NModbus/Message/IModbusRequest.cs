namespace NModbus.Message
{
    /// <summary>
    /// Represents a Modbus master request.
    /// </summary>
    public interface IModbusRequest : IModbusMessage
    {
        /// <summary>
        /// Validates the response. This method will throw a <see cref="SlaveException"/> if the response is invalid.
        /// The exception details will specify the reason why the response is invalid.
        /// </summary>
        /// <param name="response">The response.</param>
        void ValidateResponse(IModbusMessage response);
    }
}
