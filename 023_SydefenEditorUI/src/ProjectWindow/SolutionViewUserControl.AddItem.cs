using DevExpress.XtraBars;

namespace Sydefen.Editor.UI.ProjectWindow
{
    public partial class SolutionViewUserControl
    {
        /// <summary>
        /// "Add item" of the item context menu: a new page below the selected project or page, as
        /// the page menu's "Add new page".
        /// </summary>
        private void bbiAddItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddNewPage_ItemClick(sender, e);
        }
    }
}
