using System;
using System.Collections;
using LorviTor;
using GarroNixInternalInterfaces;

namespace GarroNix
{
	/// <summary>
	/// An element is built from a template; it keeps its own copies of the template's points and
	/// parameters, plus the template id for later lookup.
	/// </summary>
	[Serializable]
	public class Element : IElement, IElementInternal
	{
		private string				_name;
		private ulong					_id;
		private ILayout				_layout;
		private string				_formula;
		private System.Guid _idOfTemplate;

		private InPointCollection		_inPoints = new InPointCollection();
		private OutPointCollection	_outPoints = new OutPointCollection();

		private ZombieGuard				_zombieGuard = new ZombieGuard();

		private ParameterCollection		_parameters = new ParameterCollection();


		/// <summary>
		/// The template id is passed separately from the template, so it is not read from the
		/// template here.
		/// </summary>
		public Element(IElementTemplate elementTemplate, ulong id, System.Guid idOfTemplate)
		{
			_id = id;
			InitializeFromTemplateProperties(elementTemplate);
			_idOfTemplate = idOfTemplate;
		}

		/// <summary>
		/// Leaves name, formula, points and parameters unset; the caller must populate them, for
		/// example when rebuilding a stored element.
		/// </summary>
		public Element(ulong id,System.Guid idOfTemplate)
		{
			_id = id;
			_idOfTemplate = idOfTemplate;
		}

		public System.Guid TemplateId
		{
			get{return _idOfTemplate;}
		}

		public ICollection GetOutPoints()
		{
			return _outPoints;
		}

		public ICollection GetInPoints()
		{
			return _inPoints;
		}

		public ulong GetId()
		{
			return _id;
		}

		/// <summary>
		/// Names are matched exactly; on duplicate names the first point in insertion order wins.
		/// </summary>
		public bool HasInPoint(string name)
		{
			foreach(IInPoint point in _inPoints)
			{
				if(point.GetName() == name)
				{
					return true;
				}
			}

			return false;
		}

		public IInPoint GetInPoint(string name)
		{
			foreach(IInPoint point in _inPoints)
			{
				if(point.GetName() == name)
				{
					return point;
				}
			}

			return null;
		}


		public IOutPoint GetOutPoint(string name)
		{
			foreach(IOutPoint point in _outPoints)
			{
				if(point.GetName() == name)
				{
					return point;
				}
			}

			return null;
		}

		public bool HasOutPoint(string name)
		{
			foreach(IOutPoint point in _outPoints)
			{
				if(point.GetName() == name)
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Sets every parameter with a matching name, and does nothing if none matches.
		/// </summary>
		public void SetParameterValue(string sName, string sValue)
		{
			foreach (IParameter parameter in GetParameters())
			{
				if (parameter.Name == sName)
				{
					parameter.Value = sValue;
				}
			}
		}

		/// <summary>
		/// Unlike GetInPoint and GetOutPoint, a missing name throws here instead of returning null.
		/// </summary>
		public IParameter GetParameter(string name)
		{
			foreach (IParameter parameter in GetParameters())
			{
				if (parameter.Name == name)
				{
					return parameter;
				}
			}

			throw new ArgumentException(String.Format("Element does not contain a parameter '{0}'", name));
		}


		/// <summary>
		/// Compares by reference, so only the very point objects held by this element count, not
		/// equal-looking points from elsewhere.
		/// </summary>
		public bool IsLinked(IPoint point)
		{
			foreach(IPoint tmpPoint in _inPoints)
			{
				if(point == tmpPoint)
				{
					return true;
				}
			}

			foreach(IPoint tmpPoint in _outPoints)
			{
				if(point == tmpPoint)
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Initializes the element from the template that was given to the constructur.
		/// </summary>
		/// <param name="template">The template to initialize from</param>
		private void InitializeFromTemplateProperties(IElementTemplate template)
		{
			_name = template.GetName();
			_formula = template.GetFormula();

			// copy in points from template
			foreach(IInPointTemplate inPointTemplate in template.GetInPointTemplates())
			{
				Populate(inPointTemplate);
			}

			// copy out points from template
			foreach(IOutPointTemplate outPointTemplate in template.GetOutPointTemplates())
			{
				Populate(outPointTemplate);
			}

			// copy parameters from template
			foreach(IParameterTemplate resultTemplate in template.GetParameterTemplates())
			{
				// Each element gets a fresh parameter per template entry, so changing a value
				// later does not touch the template or other elements.
				IParameter param = LogicRegistry.LogicFactory.CreateParameter(resultTemplate.Name, resultTemplate.Value, resultTemplate.Type);
				Populate(param);
			}
		}


		public bool MarkedAsDeleted()
		{
			return _zombieGuard.IsZombie();
		}

		/// <summary>
		/// Populates the element with an In-Point
		/// </summary>
		/// <param name="inPoint">the In-Point to add
		/// </param>
		public void Populate(IInPointTemplate inPoint)
		{
			IInPoint addPoint = LogicRegistry.LogicFactory.CreateInPoint(inPoint.GetName(), inPoint.GetTypeId(), false);
			Populate(addPoint);
		}

		/// <summary>
		/// Populates the element with an Out-Point
		/// </summary>
		/// <param name="outPoint">the Out-Point to add
		/// </param>
		public void Populate(IOutPointTemplate outPoint)
		{
			IOutPoint addPoint = LogicRegistry.LogicFactory.CreateOutPoint(outPoint.GetName(), outPoint.GetTypeId(), false);
			Populate(addPoint);
		}

		/// <summary>
		/// Populates the element with a specific In-Point
		/// </summary>
		/// <param name="inPoint">the In-Point to add
		/// </param>
		public void Populate(IInPoint inPoint)
		{
			((IPointInternal) inPoint).SetElement(this);
			_inPoints.Add(inPoint);
		}

		/// <summary>
		/// Populates the element with a specific Out-Point
		/// </summary>
		/// <param name="outPoint">the Out-Point to add
		/// </param>
		public void Populate(IOutPoint outPoint)
		{
			((IPointInternal) outPoint).SetElement(this);
			_outPoints.Add(outPoint);
		}

		/// <summary>
		/// Sets the layout to which this element belongs.
		/// </summary>
		/// <param name="layout">The layout to which this element belongs.</param>
		public void SetLayout(ILayout layout)
		{
			_layout = layout;
		}

		/// <summary>
		/// The layout to which this element belongs.
		/// </summary>
		/// <returns>The layout to which this element belongs</returns>
		public ILayout GetLayout()
		{
			return _layout;
		}

		/// <summary>
		/// Sets the element's name
		/// </summary>
		/// <param name="sName">the new name</param>
		public void SetName(string sName)
		{
			// Renaming an element marked as deleted fails through the guard.
			_zombieGuard.AssertNotZombie();
			_name = sName;
		}

		/// <summary>
		/// Returns the element's name
		/// </summary>
		/// <returns>The element's name</returns>
		public string GetName()
		{
			return _name;
		}

		/// <summary>
		/// Returns the element's links
		/// </summary>
		/// <returns>The links that are connected to this element.
		/// Each list member is of type ILink.</returns>
		public ICollection GetLinks()
		{
			// Needs a layout; after RemoveElement the layout is null and this call fails.
			return _layout.GetLinks(this);
		}

		/// <summary>
		/// Marks this element as deleted. Call ClearMarkedAsDeleted() to reset this element.
		/// </summary>
		public void MarkAsDeleted()
		{
			_zombieGuard.SetToZombie();
		}

		/// <summary>
		/// Clears the deleted flag, see MarkAsDeleted() for details.
		/// </summary>
		public void ClearMarkedAsDeleted()
		{
			// A fresh guard replaces the old one, so the element is usable again after being put
			// back into a layout.
			_zombieGuard = new ZombieGuard();
		}

		public string GetFormula()
		{
			return _formula;
		}

		public void SetFormula(string newFormula)
		{
			_formula = newFormula;
		}

		public ICollection GetParameters()
		{
			return ((IDictionary) _parameters).Values;
		}

		public void Populate(IParameter addParameter)
		{
			// The parameter's back reference is set after it is stored.
			_parameters.Add(addParameter);
			((IParameterInternal)addParameter).Element = this;
		}
	}
}
