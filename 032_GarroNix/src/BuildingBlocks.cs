/*
 * Holds the available element templates, which are added one at a time through Populate and looked
 * up by Guid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LorviTor;

namespace GarroNix
{
	public class BuildingBlocks : LorviTor.IBuildingBlocks
	{
		private ElementTemplateCollection _elementTemplates = new ElementTemplateCollection();

        public BuildingBlocks()
		{
		}

        public void Populate(LorviTor.IElementTemplate addElementTemplate)
        {
            _elementTemplates.Add(addElementTemplate);
        }

		public ICollection GetElementTemplates()
		{
			// The collection is cast to IDictionary, so the templates come back as its Values
			// without their keys.
			return ((IDictionary) _elementTemplates).Values;
		}

		public bool HasTemplate(Guid id)
		{
			return _elementTemplates.Contains(id);
		}

        public LorviTor.IElementTemplate GetTemplate(Guid id)
        {
			return _elementTemplates.Get(id);
		}
	}
}
