/*
 * Dialog that collects rename options: whether names and ids are included, and a replace/with text
 * pair.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;



namespace Sydefen.Editors.OpcUaClient
{
  public partial class RenameForm : XtraForm
  {
    /// <summary>
    /// These defaults (true, true, empty) change only when OK is clicked, so Cancel leaves them as
    /// they were.
    /// </summary>
    public bool IncludeName = true;
    public bool IncludeId = true;
    public string Old = "";
    public string New = "";
    public RenameForm()
    {
      InitializeComponent();
    }

    private void button_Ok_Click(object sender, EventArgs e)
    {
      IncludeName = this.checkEdit_IncludeName.Checked;
      IncludeId = this.checkEdit_IncludeId.Checked;
      Old = this.textEdit_Replace.Text;
      New = this.textEdit_With.Text;
    }

  }



}
