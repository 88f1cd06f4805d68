/*
 * Describes a template that elements are created from: its point and parameter templates, name,
 * Guid id and formula.
 */
namespace LorviTor
{
	using System.Collections;

	/// <summary>
	/// Summary description for IElementTemplate.
	/// </summary>
	public interface IElementTemplate
	{
		ICollection GetOutPointTemplates();
		ICollection GetInPointTemplates();
		string GetName();
		System.Guid GetId();
		string GetFormula();
		ICollection GetParameterTemplates();
	}
}
