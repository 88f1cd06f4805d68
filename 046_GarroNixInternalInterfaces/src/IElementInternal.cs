/*
 * Declares the methods an element exposes to set its layout and name, and to read and write its
 * formula string. Overloads of Populate take in-point and out-point templates, in-point and
 * out-point instances, and parameters. A deleted mark can be set, queried and cleared.
 */
using LorviTor;

namespace GarroNixInternalInterfaces
{
    public interface IElementInternal {
        void SetLayout(ILayout layout);
        void SetName(string sName);
        void Populate(IInPointTemplate inPoint);
        void Populate(IOutPointTemplate outPoint);
        void Populate(IInPoint inPoint);
        void Populate(IOutPoint outPoint);
        string GetName();
        void MarkAsDeleted();
        string GetFormula();
        void SetFormula(string newFormula);
        void Populate(IParameter addParameter);
        bool MarkedAsDeleted();
        void ClearMarkedAsDeleted();
    }
}
