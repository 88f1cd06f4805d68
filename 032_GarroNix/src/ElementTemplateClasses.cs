using System;
using System.Collections;
using LorviTor;
using GarroNixInternalInterfaces;


namespace GarroNix
{

	/// <summary>
	/// A template is the blueprint of an element; Element copies its points and parameters at
	/// creation time.
	/// </summary>
	[Serializable]
	public class ElementTemplate : IElementTemplate, IElementTemplateInternal
	{
		private string _sName;
		private string _formula;
		private System.Guid	_id;

		private OutPointTemplateCollection _outPoints = new OutPointTemplateCollection();
		private InPointTemplateCollection	_inPoints = new InPointTemplateCollection();
		/// <summary>
		/// Sub-templates are keyed by template id, so adding the same sub-template twice throws.
		/// </summary>
		private ElementTemplateCollection _subTemplates = new ElementTemplateCollection();
		/// <summary>
		/// Parameter templates sit in a keyed collection, and GetParameterTemplates returns its
		/// values.
		/// </summary>
		private ParameterTemplateCollection _parameters = new ParameterTemplateCollection();

		public ElementTemplate(System.Guid id)
		{
			_id = id;
		}

		/// <summary>
		/// Returns a list of Out-Points.
		/// </summary>
		/// <returns>List of Out-Points. Each list member is of the type OutPoint</returns>
		public ICollection GetOutPointTemplates()
		{
			return _outPoints;
		}

		/// <summary>
		/// Return a list of In-Points.
		/// </summary>
		/// <returns>List of In-Points. Each list member is of the type InPoint</returns>
		public ICollection GetInPointTemplates()
		{
			return _inPoints;
		}


		/// <summary>
		/// Populates the Element Template with a specific In-Point
		/// </summary>
		/// <param name="addInPoint">the In-Point to add
		/// </param>
		public void Populate(IInPointTemplate addInPoint)
		{
			_inPoints.Add(addInPoint);
		}


		/// <summary>
		/// Populates the Element Template with a specific Out-Point
		/// </summary>
		/// <param name="addOutPoint">the Out-Point to add
		/// </param>
		public void Populate(IOutPointTemplate addOutPoint)
		{
			_outPoints.Add(addOutPoint);
		}


		/// <summary>
		/// Returns the Element Template's name
		/// </summary>
		/// <returns>the name</returns>
		public string GetName()
		{
			return _sName;
		}


		/// <summary>
		/// Sets the Element Template's name
		/// </summary>
		/// <param name="sName">the new name</param>
		public void SetName(string sName)
		{
			_sName = sName;
		}


		/// <summary>
		/// Populates this Element Template with another Element Template.
		/// </summary>
		/// <param name="subTemplate">template to populate with.</param>
		public void PopulateSubTemplate(IElementTemplateInternal subTemplate) 
		{
			// The cast expects the argument to implement IElementTemplate as well.
			_subTemplates.Add((IElementTemplate) subTemplate); 
		}


		/// <summary>
		/// The id is set at construction and cannot change, which keeps element lookups by template
		/// id stable.
		/// </summary>
		public System.Guid GetId() 
		{
			return _id;
		}


		public string GetFormula()
		{
			return _formula;
		}


		public void SetFormula(string newFormula)
		{
			_formula = newFormula;
		}


		public ICollection GetParameterTemplates()
		{
			return ((IDictionary) _parameters).Values;
		}


		public void Populate(IParameterTemplate addParameter)
		{
			_parameters.Add(addParameter);
		}
 	}




	/// <summary>
	/// List of sub templates
	/// </summary>
	[Serializable]
	internal class ElementTemplateCollection : DictionaryBase
	{
		internal ElementTemplateCollection()
		{
		}

		public void Add(IElementTemplate template)
		{
			Dictionary.Add(template.GetId(), template);
		}

		public bool Contains(System.Guid id)
		{
			return Dictionary.Contains(id);
		}

		public IElementTemplate Get(System.Guid id)
		{
			return (IElementTemplate) Dictionary[id];
		}

		public void Remove(System.Guid id)
		{
			Dictionary.Remove(id);
		}
	}
}
