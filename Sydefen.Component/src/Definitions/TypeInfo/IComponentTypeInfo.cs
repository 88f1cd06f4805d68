using System.Drawing;

namespace Sydefen.Component.Definitions.TypeInfo
{
    /// <summary>
    /// Describes one component type for the palette and the loaders: where its component, view
    /// model and control types live (name, namespace, assembly file), its palette group, default
    /// size, icons and order.
    /// </summary>
    public interface IComponentTypeInfo
    {
        /// <summary>
        /// Palette group (EditorGroupDef ids).
        /// </summary>
        byte GroupID { get; set; }

        /// <summary>
        /// Position in the palette; set by the items provider in registration order.
        /// </summary>
        int Order { get; set; }

        /// <summary>
        /// false hides the type from the palette.
        /// </summary>
        bool Active { get; set; }

        string ComponentTypeVisibleName { get; set; }

        string ComponentTypeName { get; set; }

        string ComponentTypeNamespace { get; set; }

        string ComponentTypeAssemblyFile { get; set; }

        string ViewModelTypeName { get; set; }

        string ViewModelTypeNamespace { get; set; }

        string ViewModelTypeAssemblyFile { get; set; }

        string ControlTypeName { get; set; }

        string ControlTypeNamespace { get; set; }

        string ControlTypeAssemblyFile { get; set; }

        /// <summary>
        /// Size of a new component on a page.
        /// </summary>
        Size DefaultSize { get; set; }

        Image Image16X16 { get; set; }

        Image Image48X48 { get; set; }

        /// <summary>
        /// Releases the icons.
        /// </summary>
        void Dispose();
    }
}
