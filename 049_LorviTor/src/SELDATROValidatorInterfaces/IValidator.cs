/*
 * Answers whether a proposed edit is allowed: linking two points, setting a parameter value,
 * adding an element from a template, inverting a point, or renaming an element.
 */
namespace LorviTor.SELDATROValidatorInterfaces
{
	/// <summary>
	/// Summary description for IValidator.
	/// </summary>
	public interface IValidator
	{
		ValidationResult CanBeLinked(IOutPoint outPoint, IInPoint inPoint);
		ValidationResult CanSetParameterValue(IParameter parameter, string theValue);
		ValidationResult CanAddElement(ILayout layout, IElementTemplate template);
		ValidationResult CanSetPointInversion(IElementPoint point, bool inverted);
		ValidationResult CanSetElementName(IElement element, string name);
	}
}
