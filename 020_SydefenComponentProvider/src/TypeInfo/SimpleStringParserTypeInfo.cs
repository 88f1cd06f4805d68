/*
 * Describes one component type that is marked active and uses the invisible view model and control
 * assemblies. The parameterless constructor sets the active flag, group, title, three type-name
 * triples and a default size. Serialization is delegated unchanged to the ComponentTypeInfo base
 * in both directions.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - SimpleStringParserTypeInfo
    /// </summary>
    [Serializable]
    public class SimpleStringParserTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public SimpleStringParserTypeInfo() : base()
        {
            // Active is set to true here. A deserialized instance does not run this line, so its
            // flag depends on what the base restores.
            Active = true;
            // GroupID 5 places this type with the other group-5 descriptors.
            // ItemInfoComparerByGroupAndOrder then orders them by Order.
            GroupID = 5;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SIMPLESTRINGPARSER_TITLE;
            ComponentTypeName = "SimpleStringParserComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SimpleStringParser";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "SimpleStringParserViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SimpleStringParser";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            // These strings must match the actual control type and its assembly file name; the
            // compiler cannot catch a mismatch.
            ControlTypeName = "SimpleStringParserControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SimpleStringParser";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// The runtime serializer calls this instead of the parameterless constructor.
        /// </summary>
        public SimpleStringParserTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The class declares no fields, so only base data is written.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
