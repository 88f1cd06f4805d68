/*
 * Get returns one fixed Guid, parsed once from a constant string into a static field; the class
 * itself is abstract.
 */
namespace LorviTor
{
	using System;
	using System.Xml;

	/// <summary>
	/// Summary description for GuidForUnknownTemplateId.
	/// </summary>
	public abstract class GuidForUnknownTemplateId
	{
		private static Guid s_guid = XmlConvert.ToGuid("3DF47832-8DF1-486b-A5F8-1B1AD85A9354");

		public static Guid Get()
		{
			return s_guid;
		}

		protected GuidForUnknownTemplateId()
		{
		}
	}
}
