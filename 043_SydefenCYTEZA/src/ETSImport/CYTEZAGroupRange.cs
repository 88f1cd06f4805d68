/*
 * Holds a named group range node; its Children list and GAs hashtable stay null until Initialize
 * creates them.
 */
using System.Collections;
namespace Sydefen.CYTEZA.ETSImport
{
	/// <summary> 
	/// Endliste einer Gruppenadresse in ReferenceList
	/// </summary> 
	public struct CYTEZAGroupRange
	{
		public string Id;
		public string Name;
		public CYTEZAGroupRangeList Children;
		public Hashtable GAs;

		public void Initialize()
		{
			Children = new CYTEZAGroupRangeList();
			GAs = new Hashtable();
		}
	}
}
