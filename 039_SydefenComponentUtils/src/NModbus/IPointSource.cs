namespace NModbus
{
    /// <summary>
    /// One table of a slave's data (coils, discrete inputs, holding or input registers).
    /// </summary>
    /// <typeparam name="TPoint">bool for coils and inputs, ushort for registers.</typeparam>
    public interface IPointSource<TPoint>
    {
        /// <summary>
        /// Reads a number of points starting at an address.
        /// </summary>
        /// <param name="startAddress">The first address.</param>
        /// <param name="numberOfPoints">The number of points.</param>
        /// <returns>The points read.</returns>
        TPoint[] ReadPoints(ushort startAddress, ushort numberOfPoints);

        /// <summary>
        /// Writes points starting at an address.
        /// </summary>
        /// <param name="startAddress">The first address.</param>
        /// <param name="points">The points to write.</param>
        void WritePoints(ushort startAddress, TPoint[] points);
    }
}
