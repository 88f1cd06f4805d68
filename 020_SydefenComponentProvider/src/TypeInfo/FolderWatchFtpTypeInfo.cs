/*
 * Holds the fixed metadata of one component type. The constructor fills in the title, group,
 * active flag, default size, and the type name, namespace and assembly file for the component, its
 * view model and its control. Both serialization members hand the work to the base class without
 * adding state.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class FolderWatchFtpTypeInfo : ComponentTypeInfo
    {
        public FolderWatchFtpTypeInfo()
        {
            Active = true;
            // Group 14 is shared with DBLoggerTypeInfo, but Active is set true here and false
            // there, so the group and the flag are set independently.
            this.GroupID = 14;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FOLDERWATCHFTP_TITLE;
            this.ComponentTypeName = "FolderWatchFtpComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FolderWatchFtp";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "FolderWatchFtpViewModel";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.FolderWatchFtp";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "FolderWatchFtpControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.FolderWatchFtp";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public FolderWatchFtpTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The serialized data is exactly what the base writes.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
