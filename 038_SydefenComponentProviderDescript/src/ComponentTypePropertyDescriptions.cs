/*
 * Fills the description bag with the properties that every component type shares. Each entry
 * records an owning type key (SydefenComponent, SydefenComponentViewModel or SydefenViewModel),
 * the internal name, a display name, a description and a flags value. Some entries also get a
 * validation rule or a dependency list. Most display texts come from PDRes, which uses the
 * internal name as the root of the resource key. Subclasses call base.InitPropertyDescriptions
 * first and then add their own entries to the same bag. They may call AddBasicProperties to lay
 * down the common sort order before adding group entries of their own.
 */
using System;
using System.Collections.Generic;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors.Data;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions
{
    /// <summary>
    /// Serializable type; construction adds nothing here, so the entries from this class appear
    /// only once InitPropertyDescriptions has run.
    /// </summary>
    [Serializable]
    public class ComponentTypePropertyDescriptions : TypePropertyDescriptions
    {
        /// <summary>
        /// Runs the empty base step first and then adds the shared entries in one pass.
        /// sInternalPropertyName is reassigned before most blocks and feeds both the internal name
        /// and the PDRes keys, so changing it renames the property and its resource keys together.
        /// </summary>
        public override void  InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            string sInternalPropertyName;

            sInternalPropertyName = "AutoIncrementID";
            // AutoIncrementID and MakroContainerAutoID use literal texts instead of PDRes lookups.
            // Their labels are "ID" and "MakroID" whatever the resource set holds.
            AddPropertyDescription("SydefenComponent", sInternalPropertyName, "ID", "ID", 2);
            
            
            sInternalPropertyName = "MakroContainerAutoID";
            AddPropertyDescription("SydefenComponent", sInternalPropertyName, "MakroID", "MakroID", 2);
            
            sInternalPropertyName = "ID";
            // The internal property "ID" resolves its texts by looking up "ID.Name" and
            // "ID.Description" in PDRes. It is a separate entry from AutoIncrementID, which only
            // shows the literal label "ID".
            AddPropertyDescription("SydefenComponent", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 2);
            
            
            sInternalPropertyName = "Parent";
            // Parent and LayerID belong to SydefenComponentViewModel, not SydefenViewModel. The
            // LayerID key here must match the "SydefenComponentViewModel.LayerID" editor
            // registration.
            AddPropertyDescription("SydefenComponentViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 2);

            sInternalPropertyName = "LayerID";
            AddPropertyDescription("SydefenComponentViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 3);


            sInternalPropertyName = "Name";
            AddPropertyDescription("SydefenComponent", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 16);


            sInternalPropertyName = "DebugFlag";
            AddPropertyDescription("SydefenComponent", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 1);


            sInternalPropertyName = "Width";
            // Width, Height and Z get IntegerRangeValidationRule(0, Int32.MaxValue), so 0 is the
            // lowest value inside the range and a value such as -5 lies outside it. X and Y below
            // get no rule, so no range check is attached to them.
            AddPropertyDescription("SydefenViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0, new IntegerRangeValidationRule(0, Int32.MaxValue));


            sInternalPropertyName = "Height";
            AddPropertyDescription("SydefenViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0, new IntegerRangeValidationRule(0, Int32.MaxValue));


            sInternalPropertyName = "X";
            AddPropertyDescription("SydefenViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);


            sInternalPropertyName = "Y";
            AddPropertyDescription("SydefenViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);


            sInternalPropertyName = "Z";
            AddPropertyDescription("SydefenViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 2, new IntegerRangeValidationRule(0, Int32.MaxValue));


            sInternalPropertyName = "Visible";
            AddPropertyDescription("SydefenViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);

            sInternalPropertyName = "Opacity";
            AddPropertyDescription("SydefenViewModel", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);


            sInternalPropertyName = "ToolTip";
            AddPropertyDescription("SydefenViewModel", "ToolTip", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);

            sInternalPropertyName = "CornerRadius";
            AddPropertyDescription("SydefenViewModel", "CornerRadius", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);

            sInternalPropertyName = "BackgroundBrush";
            AddPropertyDescription("SydefenViewModel", "BackgroundBrush", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);


            //changing "BorderBrush" also affects the border thickness
            sInternalPropertyName = "BorderBrush";
            // BorderBrush and BorderThicknessSurrogateValue are given the same static list, which
            // names both of them. The list is built by a static field initializer, so it is
            // already set when this instance method runs.
            AddPropertyDescription("SydefenViewModel", "BorderBrush", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0, null, _DependentPropertiesChangeBorderThickness);


            sInternalPropertyName = "BorderThicknessSurrogateValue";
            AddPropertyDescription("SydefenViewModel", "BorderThicknessSurrogateValue", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0, null, _DependentPropertiesChangeBorderThickness);


            sInternalPropertyName = "RotationAngle";
            AddPropertyDescription("SydefenViewModel", "RotationAngle", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);


            sInternalPropertyName = "FileNameXaml";
            // FileNameXaml does not use PDRes: its label is the internal name itself and its
            // description is a single space.
            AddPropertyDescription("SydefenViewModel", "FileNameXaml", "FileNameXaml", " ", 0);

            sInternalPropertyName = "TextFormat";
            AddPropertyDescription("SydefenViewModel", "TextFormat", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);


            sInternalPropertyName = "TextColor";
            AddPropertyDescription("SydefenComponent", "TextColor", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);


            sInternalPropertyName = "Effect";
            AddPropertyDescription("SydefenViewModel", "Effect", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);

            // Sichtbar is registered on SydefenComponent and looks up "Sichtbar.Name" and
            // "Sichtbar.Description". It is a separate entry from Visible on SydefenViewModel.
            sInternalPropertyName = "Sichtbar";
            AddPropertyDescription("SydefenComponent", sInternalPropertyName, PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 0);
            // This internal name contains a space and brackets. Its resource keys are built from
            // "SydefenComponent.SpOpacity", not from the internal name.
            AddPropertyDescription("SydefenComponent", "Opacity [0-255]", PDRes.GetPropertyName("SydefenComponent.SpOpacity"), PDRes.GetPropertyDescription("SydefenComponent.SpOpacity"), 0);
            // LockedBySp also takes its resource keys from a name with the "SydefenComponent."
            // prefix rather than from the plain internal name.
            AddPropertyDescription("SydefenComponent", "LockedBySp", PDRes.GetPropertyName("SydefenComponent.LockedBySp"), PDRes.GetPropertyDescription("SydefenComponent.LockedBySp"), 0);
            
            sInternalPropertyName = "Rights";
            // Rights gets flags value 32, the same value PagePropertyDescriptions uses for
            // MasterPageID.
            AddPropertyDescription("SydefenViewModel", "Rights", PDRes.GetPropertyName(sInternalPropertyName), PDRes.GetPropertyDescription(sInternalPropertyName), 32);
            // SpOutMouseOver is added without reassigning sInternalPropertyName. The variable
            // still holds "Rights" but is not read here, because the keys are spelled out with the
            // "SydefenComponent." prefix.
            AddPropertyDescription("SydefenComponent", "SpOutMouseOver", PDRes.GetPropertyName("SydefenComponent.SpOutMouseOver"), PDRes.GetPropertyDescription("SydefenComponent.SpOutMouseOver"), 0);
        }

        /// <summary>
        /// Places Name in the component group, the size, position, Z and rotation entries in the
        /// alignment group, TextFormat and Effect in the look group, and Rights in the rights
        /// group. FaceRecPropertyDescription.SortProperties calls this first and then adds its own
        /// look entries.
        /// </summary>
        protected void AddBasicProperties()
        {
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "TextFormat");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
        }

        ///<summary>
        /// when property "BorderBrush" is changed, the "BorderThickness" need to be updated
        ///</summary>
        private static List<string> _DependentPropertiesChangeBorderThickness = new List<string>() {"BorderThicknessSurrogateValue", "BorderBrush"};
    }
}
