using Sydefen.Definitions;
using Sydefen.Resources;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Sydefen.Editors.Modbus
{
	public partial class ImportAddForm : DevExpress.XtraEditors.XtraForm {
		/// <summary>
		/// Dialog closed by its OK and Cancel buttons; callers read textEditBaseName and
		/// spinEdit_DeviceId, which the designer limits to whole numbers 1 to 65535.
		/// </summary>
		public ImportAddForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			FormClosing += TopicCollectorForm_FormClosing;
		}

		private void TopicCollectorForm_FormClosing( object sender, FormClosingEventArgs e ) {
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
