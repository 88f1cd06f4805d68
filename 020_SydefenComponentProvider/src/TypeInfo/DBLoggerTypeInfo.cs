/*
 * Holds the fixed metadata of one component type. The constructor sets a display title, a group
 * number, an active flag and a default size. It also sets three name triples, each giving a type
 * name, a namespace and an assembly file, for the component, its view model and its control. The
 * second constructor restores an instance from serialized data through the base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class DBLoggerTypeInfo : ComponentTypeInfo
    {
        public DBLoggerTypeInfo()
        {
            // Active starts false here, as in ModbusUdpTypeInfo, while most sibling type infos set
            // it true.
            Active = false;
            this.GroupID = 14;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DBLOGGER_TITLE;
            this.ComponentTypeName = "DBLoggerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DBLogger";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model and the control both come from the Invisible assemblies.
            this.ViewModelTypeName = "DBLoggerViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DBLogger";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "DBLoggerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.DBLogger";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; it adds no state of its own, so every value comes from what
        /// the base reads.
        /// </summary>
        public DBLoggerTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

    }



}
