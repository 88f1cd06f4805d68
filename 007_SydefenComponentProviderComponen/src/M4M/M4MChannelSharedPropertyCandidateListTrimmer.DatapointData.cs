/*
 * Describes one datapoint: its register address, read and write types, a name suffix and an
 * offset, with the number of registers to read derived from the read type.
 */
namespace Sydefen.ComponentProvider.Components.M4M
{
    public partial class M4MChannelSharedPropertyCandidateListTrimmer
    {
    }

    public class DatapointData
	{
		public bool RequiresFwVersionGT1_3_10;
		public string SpNameSuffix;
		public System.Type TypeRead;
		public System.Type TypeWrite;
		public ushort RegisterAddress;
		public ushort RegisterCount
		{
			get
			{
				// Register count depends only on TypeRead: types of 16 bits or fewer take 1,
				// 32-bit types take 2 and 64-bit types take 4; for example, typeof(float) gives 2.
				if (
					this.TypeRead == typeof(System.Boolean)
					|| this.TypeRead == typeof(System.Byte)
					|| this.TypeRead == typeof(System.UInt16)
					|| this.TypeRead == typeof(System.Int16)
					)
				{
					return 1;
				}
				else if (
					this.TypeRead == typeof(System.UInt32)
					|| this.TypeRead == typeof(System.Int32)
					|| this.TypeRead == typeof(System.Single)
					)
				{
					return 2;
				}
				else if (
					this.TypeRead == typeof(System.UInt64)
					|| this.TypeRead == typeof(System.Int64)
					|| this.TypeRead == typeof(System.Double)
					)
				{
					return 4;
				}
				// Any other read type, including a null TypeRead, yields 0.
				return 0;
			}

		}
		public int Offset;
	
	}
	
}
