namespace Sydefen.Editors.ModbusSlave
{
    // The parity and stop bits of the serial line under the names the Modbus slave's connection
    // editor gives them; the values are those of System.IO.Ports, which the connection keeps.

    public enum Parity
    {
        NONE = System.IO.Ports.Parity.None,
        ODD = System.IO.Ports.Parity.Odd,
        EVEN = System.IO.Ports.Parity.Even
    }

    public enum StopBits
    {
        ONE = System.IO.Ports.StopBits.One,
        TWO = System.IO.Ports.StopBits.Two
    }
}
