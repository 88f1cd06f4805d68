using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using EIBA.Interop.EtecDOM;
using Sydefen.Definitions;
using Sydefen.ETS3Importer.Application;

namespace Sydefen.CYTEZA.ETSImport {
  public partial class XmlExporterDialog {
    /// <summary>
    /// Exports the selected project of the open database: the devices to the export file (named
    /// "*.devs.csv", the suffix added when missing) and the group addresses beside it ("*.grps.csv"),
    /// in the two- or three-level form chosen. With CloseAfterExport the dialog closes afterwards, so
    /// the transfer file gets the result. Without an export name, database or project nothing happens.
    /// </summary>
    private void btnExport_Click(object sender, System.EventArgs e) {
      try {
        if (string.IsNullOrEmpty(this.exportFilename.Text) || !this.IsOpen() || this.cbProjects.SelectedIndex < 0) {
          return;
        }
        string sFilename = this.exportFilename.Text;
        if (sFilename.Length < 10 || !sFilename.EndsWith(".devs.csv")) {
          sFilename += ".devs.csv";
          this.exportFilename.Text = sFilename;
        }
        _use3LevelExport = this.radioButtonLevel3.Checked;
        foreach (IProject prj in _host.DomRoot.Projects) {
          if (prj.Name == (string)this.cbProjects.SelectedItem) {
            this.Cursor = Cursors.WaitCursor;
            using (StreamWriter writer = new StreamWriter(sFilename, false, Encoding.UTF8)) {
              this.ExportProjectToStream(prj, writer);
            }
            using (StreamWriter writer = new StreamWriter(sFilename.Substring(0, sFilename.Length - 9) + ".grps.csv", false, Encoding.UTF8)) {
              this.ExportGroupsToStream(prj, writer);
            }
            _Exported = true;
            this.Cursor = Cursors.Default;
            Utils.MsgBoxes.Info(CommonRes.EXPORTSUCCEEDED);
          }
        }
        if (_CloseAfterExport) {
          this.DialogResult = DialogResult.OK;
          this.Close();
        }
      } catch (Exception ex) {
        this.Cursor = Cursors.Default;
        SimpleTrace.Error(ex.ToString());
        Utils.MsgBoxes.Error(ex.ToString());
      }
    }
  }
}
