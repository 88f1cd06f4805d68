// Stand-in for DevExpress WinForms (DevExpress.XtraEditors, .Repository): the members of the repository items and
// editors that the editor descriptors of Sydefen.Editors (016) call beyond the others, kept apart from them.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();

        /// <summary>Raised to turn the editor's text into its value.</summary>
        public event ConvertEditValueEventHandler ParseEditValue;

        public event KeyPressEventHandler KeyPress;
        internal void RaiseKeyPress(object sender, KeyPressEventArgs e) => KeyPress?.Invoke(sender, e);

        public event MouseEventHandler MouseDown;
        internal void RaiseMouseDown(object sender, MouseEventArgs e) => MouseDown?.Invoke(sender, e);
    }

    public partial class RepositoryItemPictureEdit
    {
        public PictureStoreMode PictureStoreMode { get; set; }
        public string NullText { get; set; }
        public System.Drawing.ContentAlignment PictureAlignment { get; set; } = System.Drawing.ContentAlignment.MiddleCenter;
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>How a picture editor keeps its value: as an Image or as the bytes of one.</summary>
    public enum PictureStoreMode { Default, Image, ByteArray }
}

namespace DevExpress.XtraEditors
{
    public partial class BaseEdit
    {
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); properties.RaiseKeyPress(this, e); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); properties.RaiseMouseDown(this, e); }
    }
}

namespace DevExpress.XtraEditors.Registrator
{
    /// <summary>Names the static method that registers a user repository item with the editor registry.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class UserRepositoryItemAttribute : System.Attribute
    {
        public UserRepositoryItemAttribute(string registerMethodName) { RegisterMethodName = registerMethodName; }
        public string RegisterMethodName { get; }
    }
}
