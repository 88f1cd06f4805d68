using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.BrushEditor.WindowsFormsComponents
{
    /// <summary>
    /// The picture cell of the image editor: holds the brush value (a GraphicInfo) that a click opens in the
    /// brush editor, and the height the cell is drawn with.
    /// </summary>
    public class RepositoryItemSydefenPictureEdit : RepositoryItemPictureEdit
    {
        /// <summary>
        /// The value the brush editor starts from (and the last one chosen there).
        /// </summary>
        public object InitialValue { get; set; }

        public int CustomHeight { get; set; }
    }
}
