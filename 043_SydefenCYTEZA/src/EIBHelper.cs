using System;

namespace Sydefen.CYTEZA
{
#if REPEATED_DEFINITIONS // EIBPriority is built from BCU.cs, the copy with the names the callers use (None, Low, Medium, High)
	/// <summary>
	/// Order matters: CompareTo compares these members by their numeric position.
	/// </summary>
	public enum EIBPriority 
	{
		System,
		High,
		Prio_one,
		Prio_two,
		Low,
		None		// nicht initialisiert
	}
#endif

	public class grpEntry : IComparable
	{
		public EIBPriority priority;
		public byte [] grpAddr;
		public bool ThreeStages;

		public grpEntry() 
		{
			this.priority = EIBPriority.None;
			this.grpAddr = null;		
		}
		/// <summary>
		/// Sorts the lower-listed priority first (High before Low), then by group address as a
		/// 16-bit number, e.g. {0x12,0x34} gives 0x1234.
		/// </summary>
		public int CompareTo(object obj) 
		{
			if (priority > ((grpEntry)obj).priority) 
				return -1;

			if (priority < ((grpEntry)obj).priority) 
				return 1;

			// A missing address sorts first; two missing addresses compare equal.
			if (grpAddr == null) 
				return (((grpEntry)obj).grpAddr == null) ? 0 : -1;

			if (((grpEntry)obj).grpAddr == null) 
				return 1;

			ushort this_GrpAddr = (ushort)(((grpAddr[0]<<8)&0xFF00) + grpAddr[1]);
			ushort obj_GrpAddr = (ushort)((((grpEntry)obj).grpAddr[0]<<8 & 0xFF00) + ((grpEntry)obj).grpAddr[1]);

			if (this_GrpAddr < obj_GrpAddr) return -1;
			if (this_GrpAddr > obj_GrpAddr) return 1;
			return 0;
		}
	}
}
