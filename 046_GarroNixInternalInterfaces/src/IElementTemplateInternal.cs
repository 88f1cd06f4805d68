/*
 * Declares a template's name, its Guid identifier and its formula string. Populate overloads add
 * in-point, out-point and parameter templates, and nested templates of this same interface type
 * can also be added. Point templates come back as non-generic ICollection, so callers must cast
 * each item.
 */
using LorviTor;
using System.Collections;
using System;

namespace GarroNixInternalInterfaces {
    public interface IElementTemplateInternal {
        void SetName(string sName);
        string GetName();
        void Populate(IInPointTemplate addInPoint);
        void Populate(IOutPointTemplate addOutPoint);
        void PopulateSubTemplate(IElementTemplateInternal subTemplate);
        ICollection GetOutPointTemplates();
        ICollection GetInPointTemplates();
        Guid GetId();
        string GetFormula();
        void SetFormula(string newFormula);
        void Populate(IParameterTemplate addParameter);
    }
}
