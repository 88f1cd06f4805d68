/*
 * Describes one component type that is marked active, with visible view model and control
 * assemblies and a 150 by 50 default size. Unlike the other descriptors here, it does not override
 * GetObjectData, so saving uses whatever the ComponentTypeInfo base provides. The serialization
 * constructor also passes straight to the base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - SwitchPageComboBoxTypeInfo
    /// </summary>
    [Serializable]
    public class SwitchPageComboBoxTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public SwitchPageComboBoxTypeInfo() : base()
        {
            // Active is set to true. Deserialization skips this constructor.
            Active = true;
            // GroupID 0 is the lowest value in these files, so ItemInfoComparerByGroupAndOrder
            // sorts this type ahead of every other descriptor here.
            GroupID = 0;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SWITCHPAGECOMBOBOX_TITLE;
            ComponentTypeName = "SwitchPageComboBoxComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SwitchPageComboBox";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "SwitchPageComboBoxViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.SwitchPageComboBox";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "SwitchPageComboBoxControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.SwitchPageComboBox";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Size(width, height): 150 wide by 50 high.
            DefaultSize = new System.Drawing.Size(150, 50);
        }

        /// <summary>
        /// This constructor restores state through the base only; no GetObjectData override pairs
        /// with it in this class.
        /// </summary>
        public SwitchPageComboBoxTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Constructor
    }

    #endregion Class
}
