/*
 * Describes an element of a layout: its named in- and out-points, its links, ulong id, name,
 * owning layout, template Guid, formula and parameters. It can look up points and parameters by
 * name and has a deletion flag.
 */
namespace LorviTor
{
	using System.Collections;

	/// <summary>
	/// Summary description for IElement.
	/// </summary>
	public interface IElement
	{
		IInPoint GetInPoint(string name);
		bool HasInPoint(string name);
		
		IOutPoint GetOutPoint(string name);
		bool HasOutPoint(string name);
    
		ICollection GetOutPoints();
		ICollection GetInPoints();
		ICollection GetLinks();

		ulong GetId();
		string GetName();
    
		ILayout GetLayout();
		System.Guid TemplateId 
		{
			get;
		}

		string GetFormula();
		ICollection GetParameters();
		IParameter GetParameter(string name);


		void SetParameterValue(string sName, string sValue);

		bool MarkedAsDeleted();
	}
}
