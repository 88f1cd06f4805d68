/*
 * Approves every request except two checks tied to one fixed template id. An IP-Address parameter
 * on an element of that template must parse as an IP address, and a layout may hold at most one
 * element of that template.
 */
using System;
using System.Net;
using System.Xml;
using LorviTor.SELDATROValidatorInterfaces;
using LorviTor;

namespace GarroNix.SELDATROValidators
{
	/// <summary>
	/// Summary description for TestValidator.
	/// </summary>
	public class TestValidator: IValidator
	{
		
		
		public TestValidator()
		{
		}

		public ValidationResult CanBeLinked(IOutPoint outPoint, IInPoint inPoint)
		{
			return new ValidationResult(ValidationResult.ResultEnum.good, null);
		}

		public ValidationResult CanSetParameterValue(IParameter parameter, string theValue)
		{
			// Both the template id and the parameter name must match before the value is parsed;
			// all other parameters pass unchecked.
			if (parameter.Element.TemplateId == XmlConvert.ToGuid("B97AB4AB-0779-45f2-89D2-8588C0C54050"))
				if (parameter.Name == "IP-Address")
				{
					try
					{
						// Only FormatException is caught here; any other exception thrown while
						// parsing passes to the caller.
						IPAddress.Parse (theValue);
					}
					catch (FormatException)
					{
						return new ValidationResult(ValidationResult.ResultEnum.notActuallyGood, theValue + " does not describe a valid IP Adress.\r\nValid IP Adresses are of format: 123.123.123.12");
					}
				}
			return new ValidationResult(ValidationResult.ResultEnum.good, null);
		}

		public ValidationResult CanAddElement(ILayout layout, IElementTemplate template)
		{
			// The layout count is taken before the addition, so the first element of this template
			// is allowed and any later one is rejected.
			if (template.GetId() == XmlConvert.ToGuid("B97AB4AB-0779-45f2-89D2-8588C0C54050"))
				if (layout.NumberOfElementsWithTemplateId(XmlConvert.ToGuid("B97AB4AB-0779-45f2-89D2-8588C0C54050")) > 0)
				{
					return new ValidationResult(ValidationResult.ResultEnum.notActuallyGood,
						"Only one " + template.GetName() + " can be added to a Layout");
				}
			return new ValidationResult(ValidationResult.ResultEnum.good, null);
		}

		public ValidationResult CanSetElementName(IElement element, string name)
		{
			return new ValidationResult(ValidationResult.ResultEnum.good, null);
		}

		public ValidationResult CanSetPointInversion(IElementPoint point, bool inverted)
		{
			return new ValidationResult(ValidationResult.ResultEnum.good, null);
		}
	}
}
