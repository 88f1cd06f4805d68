/*
 * Declares a layout's element and link collections. Populate takes existing IElement or ILink
 * objects. AddNewElement takes a template and AddNewLink takes an out-point and an in-point, and
 * each returns the created object.
 */
using LorviTor;
using System.Collections;

namespace GarroNixInternalInterfaces  {
    public interface ILayoutInternal {
        void Populate(IElement addElement);
        IElement AddNewElement(IElementTemplate fromTemplate);
        void Populate(ILink addLink);
        ILink AddNewLink(IOutPoint outPoint, IInPoint inPoint);
        ICollection GetElements();
        ICollection GetLinks();
        void RemoveElement(IElement element);
        void RemoveLink(ILink link);
    }
}
