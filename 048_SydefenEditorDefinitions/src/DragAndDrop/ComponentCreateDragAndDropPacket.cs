/*
 * Serializable drag-and-drop packet that carries what is to be created as a component type info, a
 * makro component info or a scada component info, each in its own property. GetObjectData writes
 * the three values under fixed keys after the base data, and the serialization constructor reads
 * the same keys back after the base constructor has read its part.
 */
using System;


using Sydefen.Definitions.DragAndDrop;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Definitions.IDs;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Definitions.MakroPanel;
using System.Runtime.Serialization;

namespace Sydefen.Editor.Definitions.DragAndDrop
{
    [Serializable]
    public class ComponentCreateDragAndDropPacket : DragAndDropPacket
    {
        /// <summary>
        /// All three stay null after the parameterless constructor until they are set; a null is
        /// written and read back as null.
        /// </summary>
        private IComponentTypeInfo _ComponentTypePresentation;
        private MakroComponentInfo _MakroComponentPresentation;
        private ScadaCompInfo _ScadaCompInfoPresentation;



        public ComponentCreateDragAndDropPacket()
            : base()
        {
        }
        public ComponentCreateDragAndDropPacket( SerializationInfo info, StreamingContext context)
            : base(info,context)
        {

            // SerializationInfo.GetValue throws SerializationException for a missing key, so each
            // key here must match GetObjectData exactly; "ComponentTypeInfo" differs from the
            // property name and has to stay the same on both sides.
            _ComponentTypePresentation = (IComponentTypeInfo) info.GetValue("ComponentTypeInfo", typeof(IComponentTypeInfo));
            _MakroComponentPresentation = (MakroComponentInfo)info.GetValue("MakroComponentPresentation", typeof(MakroComponentInfo));
            _ScadaCompInfoPresentation = (ScadaCompInfo)info.GetValue("ScadaCompInfoPresentation", typeof(ScadaCompInfo));
        }
        /// <summary>
        /// Base data is added by the base class first. The base constructor reads its own values, so they must be
        /// written by a matching path.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ComponentTypeInfo", _ComponentTypePresentation, typeof(IComponentTypeInfo));
            info.AddValue("MakroComponentPresentation", _MakroComponentPresentation, typeof(MakroComponentInfo));
            info.AddValue("ScadaCompInfoPresentation", _ScadaCompInfoPresentation, typeof(ScadaCompInfo));
        }

        public IComponentTypeInfo ComponentTypePresentation
        {
            get { return _ComponentTypePresentation; }
            set { _ComponentTypePresentation = value; }
        }


        public MakroComponentInfo MakroComponentPresentation
        {
            get { return _MakroComponentPresentation; }
            set { _MakroComponentPresentation = value; }
        }


        public ScadaCompInfo ScadaCompInfoPresentation
        {
            get { return _ScadaCompInfoPresentation; }
            set { _ScadaCompInfoPresentation = value; }
        }

        
    }
}
