using System.Windows.Forms;
using Sydefen.Definitions.eKey;

namespace Sydefen.Editors.eKey
{
    /// <summary>
    /// Dialog of the eKey component's scanners: channel name, ID and the scanner's serial number.
    /// </summary>
    public class eKeyScannerEditorForm : ChannelGridEditorForm<eKeyScannerList, eKeyScanner>
    {
        public eKeyScannerEditorForm()
            : base("eKey scanners")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "ID", "ID");
            AddColumn(new DataGridViewTextBoxColumn(), "SerialNumber", "Serial number");
        }
    }
}
