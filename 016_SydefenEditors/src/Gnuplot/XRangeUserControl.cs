/*
 * Popup panel for editing an XRange. The EditValue setter stores a clone, or a new XRange for
 * null, and pushes its fields into the check boxes and spin editors. OK writes the controls back
 * into that stored object and closes the owner's popup, while Cancel closes it without writing.
 * The day-plot box disables the spin-editor group, and the store-all box disables the store count.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using Sydefen.Definitions;
using Sydefen.Definitions.Gnuplot;

namespace Sydefen.Editors.Gnuplot
{
	public partial class XRangeUserControl : UserControl
	{
		private XRange XRange;
		/// <summary>
		/// Set by the descriptor before each opening; the OK and Cancel handlers close the popup
		/// through it, so it must be set before either button is clicked.
		/// </summary>
		public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit = null;

		public XRangeUserControl()
			: base()
		{
			InitializeComponent();
		}

		//Properties

		public XRange EditValue
		{
			get
			{
				return XRange;
			}
			set
			{
				if (value != null)
				{
					// The control keeps and edits the Clone result rather than the passed object;
					// the descriptor reads it back through EditValue only after OK.
					XRange = (XRange)value.Clone();
				}
				else
				{
					XRange = new XRange();
				}
				FillControl();
			}
		}

		private void FillControl()
		{
			checkEditDayPlot.Checked = XRange.XRange_Dayplot;
			checkEdit_StoreAll.Checked = XRange.XRange_StoreAll;
			spinEdit_Store.Enabled = !checkEdit_StoreAll.Checked;
			spinEdit_Store.Value = XRange.XRange_Store;
			spinEdit_Plot.Value = XRange.XRange_Plot;
			spinEdit_Forecast.Value = XRange.XRange_Forecast;
			groupControl1.Enabled = !checkEditDayPlot.Checked;
		}

		private void button_OK_Click(object sender, EventArgs e)
		{
			bool ret = true;

			XRange.XRange_StoreAll = checkEdit_StoreAll.Checked;
			XRange.XRange_Store = Convert.ToInt32(spinEdit_Store.Value);
			XRange.XRange_Plot = Convert.ToInt32(spinEdit_Plot.Value);
			XRange.XRange_Forecast = Convert.ToInt32(spinEdit_Forecast.Value);
			XRange.XRange_Dayplot = checkEditDayPlot.Checked;

			if (ret)
			{
				// ClosePopup accepts the popup, raising QueryResultValue in the descriptor, which
				// reads the updated XRange through EditValue.
				OwnerEdit.ClosePopup();
			}
		}

		private void button_Cancel_Click(object sender, EventArgs e)
		{
			// CancelPopup closes without raising QueryResultValue, so the values in the controls
			// are discarded.
			OwnerEdit.CancelPopup();
		}

		private void spinEdit_Store_EditValueChanged(object sender, EventArgs e)
		{

		}

		private void spinEdit_Plot_EditValueChanged(object sender, EventArgs e)
		{

		}

		private void spinEdit_Store_ValueChanged(object sender, EventArgs e)
		{
		}

		private void spinEdit_Plot_ValueChanged(object sender, EventArgs e)
		{
		}

		private void spinEdit_Plot_Validated(object sender, EventArgs e)
		{
		}

		private void spinEdit_Store_Validated(object sender, EventArgs e)
		{
		}

		private void spinEdit_Store_Leave(object sender, EventArgs e)
		{
			if (spinEdit_Plot.Value > spinEdit_Store.Value)
			{
				spinEdit_Plot.Value = spinEdit_Store.Value;
			}
			spinEdit_Plot.Properties.MaxValue = spinEdit_Store.Value;

		}

		private void spinEdit_Plot_Leave(object sender, EventArgs e)
		{
			if (spinEdit_Forecast.Value >= spinEdit_Plot.Value)
			{
				spinEdit_Forecast.Value = spinEdit_Plot.Value - 1;
			}
			spinEdit_Forecast.Properties.MaxValue = spinEdit_Plot.Value;

		}

		private void checkEditDayPlot_CheckedChanged(object sender, EventArgs e)
		{
			groupControl1.Enabled = !checkEditDayPlot.Checked;
		}

		private void checkEdit_StoreAll_CheckedChanged(object sender, EventArgs e)
		{
			spinEdit_Store.Enabled = !checkEdit_StoreAll.Checked;
		}

	}

}
