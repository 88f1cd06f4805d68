using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace Sydefen.Editor.UI.Mainform
{
    /// <summary>
    /// What the main form hands its presenter beside the designer's controls: the tool tips, the
    /// client area's bar and the printing of the page (the document prints through the
    /// presenter's OnPrintPage).
    /// </summary>
    public partial class MainFormRibbon
    {
        private ToolTipController _ToolTipController;
        private PrintDocument _PrintDocument;
        private PrintDialog _PrintDialog;
        private PrintPreviewDialog _PrintPreviewDialog;
        private PageSetupDialog _PageSetupDialog;

        public ToolTipController GetToolTipController()
        {
            return _ToolTipController ?? (_ToolTipController = new ToolTipController());
        }

        public Bar GetMainMenuBar()
        {
            return ClientAreaToolbar;
        }

        public PrintDocument GetPrintDocument()
        {
            if (_PrintDocument == null)
            {
                _PrintDocument = new PrintDocument();
                _PrintDocument.PrintPage += (sender, e) => _Presenter.OnPrintPage(e);
            }
            return _PrintDocument;
        }

        public PrintDialog GetPrintDialog()
        {
            return _PrintDialog ?? (_PrintDialog = new PrintDialog() { Document = GetPrintDocument(), UseEXDialog = true });
        }

        public PrintPreviewDialog GetPrintPreviewDialog()
        {
            return _PrintPreviewDialog ?? (_PrintPreviewDialog = new PrintPreviewDialog() { Document = GetPrintDocument() });
        }

        public PageSetupDialog GetPageSetupDialog()
        {
            return _PageSetupDialog ?? (_PageSetupDialog = new PageSetupDialog() { Document = GetPrintDocument() });
        }
    }
}
