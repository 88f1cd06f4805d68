using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.ComponentUtils.Nanoleaf;
using Sydefen.Definitions.Nanoleaf;

namespace Sydefen.Editors.Nanoleaf
{
    /// <summary>
    /// The dialog of the Nanoleaf effects: the effects the list holds, checked, and those the
    /// controller names when they are read through the list's connection. OK returns the checked
    /// effects (an effect kept keeps its data point).
    /// </summary>
    public class EffectListEditorForm : XtraForm
    {
        private readonly CheckedListBox checkedList_Effects;
        private readonly SimpleButton btnRead;
        private readonly SimpleButton btnOk;
        private readonly SimpleButton btnCancel;
        private readonly LabelControl labelControl_Result;
        private EffectList _Effects = new EffectList();

        public EffectListEditorForm()
        {
            this.checkedList_Effects = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            this.btnRead = new SimpleButton { Text = "Read effects", Dock = DockStyle.Left, Width = 110 };
            this.btnOk = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            this.btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            this.labelControl_Result = new LabelControl { Dock = DockStyle.Fill };
            this.btnRead.Click += btnRead_Click;

            System.Windows.Forms.Panel buttons = new System.Windows.Forms.Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(this.labelControl_Result);
            buttons.Controls.Add(this.btnRead);
            buttons.Controls.Add(this.btnOk);
            buttons.Controls.Add(this.btnCancel);

            this.Text = "Nanoleaf effects";
            this.ClientSize = new System.Drawing.Size(400, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.checkedList_Effects);
            this.Controls.Add(buttons);
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
        }

        public EffectList EditValue
        {
            get
            {
                EffectList result = new EffectList { Connection = _Effects.Connection };
                foreach (object item in checkedList_Effects.CheckedItems)
                {
                    string name = item.ToString();
                    Effect effect;
                    if (!_Effects.TryGetValue(name, out effect))
                    {
                        effect = new Effect { Name = name };
                    }
                    result.AddCandidate((Effect)effect.Clone());
                }
                return result;
            }
            set
            {
                _Effects = value ?? new EffectList();
                checkedList_Effects.Items.Clear();
                foreach (Effect effect in _Effects.Values)
                {
                    checkedList_Effects.Items.Add(effect.Name, true);
                }
            }
        }

        /// <summary>
        /// Adds the effects the controller names that the list does not hold yet (unchecked).
        /// </summary>
        public bool ReadEffects(out string error)
        {
            NanoleafWrapper nanoleaf = new NanoleafWrapper(_Effects.Connection);
            Sydefen.ComponentUtils.Nanoleaf.ControllerInfoResponse.ControllerInfoResponse info;
            if (!nanoleaf.Init(false, out info, out error) || info.Effects == null || info.Effects.EffectsList == null)
            {
                return false;
            }
            List<string> present = new List<string>();
            foreach (object item in checkedList_Effects.Items)
            {
                present.Add(item.ToString());
            }
            foreach (string name in info.Effects.EffectsList)
            {
                if (!present.Contains(name))
                {
                    checkedList_Effects.Items.Add(name, false);
                }
            }
            return true;
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            string error;
            labelControl_Result.Text = ReadEffects(out error) ? "OK" : "Fail: " + error;
        }
    }
}
