/*
 * Validates edits for a layout. Names, parameter values, links and point inversions are all
 * accepted. Adding an element is refused only when its template is the activator template and the
 * layout already contains an element built from it, which limits a layout to one activator. The
 * refusal comes back as a ParameterValueError result with a message from this class's resources.
 */
using System;
using System.Resources;
using LorviTor;
using LorviTor.SELDATROValidatorInterfaces;
using SELDATRO.Editor;
using Definitions;

namespace NorneRel.Validators
{
	public class ActivatorValidator:IValidator
	{
		public ActivatorValidator()
		{
		}

		/// <summary>
		/// no validation done
		/// </summary>
		public ValidationResult CanSetElementName(IElement element, string name)
		{
			// Success with a null message is the accepting result each method here returns.
			return new ValidationResult(ValidationResult.ResultEnum.Success,null);
		}

		/// <summary>
		/// no validation done
		/// </summary>
		public ValidationResult CanSetParameterValue(IParameter parameter,string theValue)
		{
			return new ValidationResult(ValidationResult.ResultEnum.Success,null);
		}

		public LorviTor.SELDATROValidatorInterfaces.ValidationResult CanBeLinked(LorviTor.IOutPoint outPoint, LorviTor.IInPoint inPoint)
		{
			return new LorviTor.SELDATROValidatorInterfaces.ValidationResult(LorviTor.SELDATROValidatorInterfaces.ValidationResult.ResultEnum.Success,null);
		}

		public LorviTor.SELDATROValidatorInterfaces.ValidationResult CanSetPointInversion(LorviTor.IElementPoint point, bool inverted)
		{
			return new LorviTor.SELDATROValidatorInterfaces.ValidationResult(LorviTor.SELDATROValidatorInterfaces.ValidationResult.ResultEnum.Success,null);
		}

		public ValidationResult CanAddElement(LorviTor.ILayout layout, LorviTor.IElementTemplate template)
		{
			if(template.GetId()==TemplateDefinitions.TemplateIdActivator)
			{
				// find out whether Activator is the only one in layout
				foreach(IElement element in layout.GetElements())
				{
					if(element.TemplateId == TemplateDefinitions.TemplateIdActivator)
					{
						return new ValidationResult(ValidationResult.ResultEnum.ParameterValueError,string.Format(s_resources.GetString("maximumExceeded")));
					}
				}
			}
			return new ValidationResult(ValidationResult.ResultEnum.Success,null);
		}

		private static System.Resources.ResourceManager s_resources = new System.Resources.ResourceManager(typeof(ActivatorValidator));
	}
}
