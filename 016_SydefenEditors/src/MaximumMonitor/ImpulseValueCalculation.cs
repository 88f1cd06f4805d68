/*
 * Lets the user derive a value from a counter constant and returns it through Value, which starts
 * at 1 and stays unchanged on Cancel. Apply reads the radio group: index 0 takes the reciprocal of
 * the kWh-per-impulse entry, and any other index multiplies the two remaining entries. Either way
 * the dialog closes with OK. Switching the radio group enables only the editors its calculation
 * reads.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;

namespace Sydefen.Editors.MaximumMonitor
{
  public partial class ImpulseValueCalculation : DevExpress.XtraEditors.XtraForm
  {
    private double _Value = 1;
    public double Value
    {
      get { return this._Value; }
      set { this._Value = value; }
    }

    public ImpulseValueCalculation()
    {
      InitializeComponent();

    }

    private void btnApply_Click(object sender, EventArgs e)
    {
      if (this.rbGroupCounterIndication.SelectedIndex == 0)
      {
        Calculation1();
      }
      else
      {
        Calculation2();
      }
      this.DialogResult = DialogResult.OK;
    }
    private void Calculation1()
    {
      if (this.spEValuekWhImpulse.EditValue != null)
      {
        // Rounds to one decimal, so 0.4 gives 1/0.4 = 2.5, and 0.3 gives 3.333, which becomes 3.3.
        // A null entry leaves the previous value in place.
        this._Value = Math.Round(1 / Convert.ToDouble(this.spEValuekWhImpulse.EditValue),1);
      }
    }
    private void Calculation2()
    {
      this._Value = Convert.ToDouble(this.spEValueRotImpulse.EditValue) * Convert.ToDouble(this.spEValueImpulseRot.EditValue);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    private void rbGroupCounterIndication_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.rbGroupCounterIndication.SelectedIndex == 0)
      {
        this.lblImpulseOverRot.Enabled = false;
        this.lblRotOverkWh.Enabled = false;
        this.spEValueImpulseRot.Enabled = false;
        this.spEValueRotImpulse.Enabled = false;

        this.lblCounterIndication.Enabled = true;
        this.spEValuekWhImpulse.Enabled = true;
        this.lblkWhOverImpulse.Enabled = true;
      }
      else
      {
        this.lblImpulseOverRot.Enabled = true;
        this.lblRotOverkWh.Enabled = true;
        this.spEValueImpulseRot.Enabled = true;
        this.spEValueRotImpulse.Enabled = true;

        this.lblCounterIndication.Enabled = false;
        this.spEValuekWhImpulse.Enabled = false;
        this.lblkWhOverImpulse.Enabled = false;
      }
    }
  }
}
