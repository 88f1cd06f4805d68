using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.Component.Definitions.TypeInfo
{
    /// <summary>
    /// Base of the type infos of part 020. Each type info sets its values in its constructor;
    /// serialization keeps all of them, so subclasses only call the base in their
    /// serialization constructor and GetObjectData.
    /// </summary>
    [Serializable]
    public class ComponentTypeInfo : IComponentTypeInfo, ISerializable
    {
        #region Constructors
        public ComponentTypeInfo()
        {
            Active = true;
        }

        protected ComponentTypeInfo(SerializationInfo info, StreamingContext context)
        {
            GroupID = info.GetByte("GroupID");
            Order = info.GetInt32("Order");
            Active = info.GetBoolean("Active");
            ComponentTypeVisibleName = info.GetString("ComponentTypeVisibleName");
            ComponentTypeName = info.GetString("ComponentTypeName");
            ComponentTypeNamespace = info.GetString("ComponentTypeNamespace");
            ComponentTypeAssemblyFile = info.GetString("ComponentTypeAssemblyFile");
            ViewModelTypeName = info.GetString("ViewModelTypeName");
            ViewModelTypeNamespace = info.GetString("ViewModelTypeNamespace");
            ViewModelTypeAssemblyFile = info.GetString("ViewModelTypeAssemblyFile");
            ControlTypeName = info.GetString("ControlTypeName");
            ControlTypeNamespace = info.GetString("ControlTypeNamespace");
            ControlTypeAssemblyFile = info.GetString("ControlTypeAssemblyFile");
            DefaultSize = (Size)info.GetValue("DefaultSize", typeof(Size));
            Image16X16 = (Image)info.GetValue("Image16X16", typeof(Image));
            Image48X48 = (Image)info.GetValue("Image48X48", typeof(Image));
        }
        #endregion Constructors

        #region Properties
        public byte GroupID { get; set; }

        public int Order { get; set; }

        public bool Active { get; set; }

        public string ComponentTypeVisibleName { get; set; }

        public string ComponentTypeName { get; set; }

        public string ComponentTypeNamespace { get; set; }

        public string ComponentTypeAssemblyFile { get; set; }

        public string ViewModelTypeName { get; set; }

        public string ViewModelTypeNamespace { get; set; }

        public string ViewModelTypeAssemblyFile { get; set; }

        public string ControlTypeName { get; set; }

        public string ControlTypeNamespace { get; set; }

        public string ControlTypeAssemblyFile { get; set; }

        public Size DefaultSize { get; set; }

        public Image Image16X16 { get; set; }

        public Image Image48X48 { get; set; }
        #endregion Properties

        #region Methods
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("GroupID", GroupID);
            info.AddValue("Order", Order);
            info.AddValue("Active", Active);
            info.AddValue("ComponentTypeVisibleName", ComponentTypeVisibleName);
            info.AddValue("ComponentTypeName", ComponentTypeName);
            info.AddValue("ComponentTypeNamespace", ComponentTypeNamespace);
            info.AddValue("ComponentTypeAssemblyFile", ComponentTypeAssemblyFile);
            info.AddValue("ViewModelTypeName", ViewModelTypeName);
            info.AddValue("ViewModelTypeNamespace", ViewModelTypeNamespace);
            info.AddValue("ViewModelTypeAssemblyFile", ViewModelTypeAssemblyFile);
            info.AddValue("ControlTypeName", ControlTypeName);
            info.AddValue("ControlTypeNamespace", ControlTypeNamespace);
            info.AddValue("ControlTypeAssemblyFile", ControlTypeAssemblyFile);
            info.AddValue("DefaultSize", DefaultSize);
            info.AddValue("Image16X16", Image16X16, typeof(Image));
            info.AddValue("Image48X48", Image48X48, typeof(Image));
        }

        public virtual void Dispose()
        {
            if (Image16X16 != null)
            {
                Image16X16.Dispose();
                Image16X16 = null;
            }
            if (Image48X48 != null)
            {
                Image48X48.Dispose();
                Image48X48 = null;
            }
        }
        #endregion Methods
    }
}
