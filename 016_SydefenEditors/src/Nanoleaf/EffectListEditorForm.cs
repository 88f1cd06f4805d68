using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sydefen.Definitions.Nanoleaf;

namespace Sydefen.Editors.Nanoleaf
{
    /// <summary>
    /// The dialog of the Nanoleaf effects: the effects the list holds, checked, and those the
    /// controller names when they are read through the list's connection. OK returns the checked
    /// effects (an effect kept keeps its data point).
    /// </summary>
    public class EffectListEditorForm : NanoleafListEditorForm
    {
        private readonly CheckedListBox checkedList_Effects;
        private EffectList _Effects = new EffectList();

        public EffectListEditorForm() : this(new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true }) { }

        private EffectListEditorForm(CheckedListBox list) : base("Nanoleaf effects", "Read effects", list)
        {
            this.checkedList_Effects = list;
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
            Sydefen.ComponentUtils.Nanoleaf.ControllerInfoResponse.ControllerInfoResponse info;
            if (!ReadController(_Effects.Connection, out info, out error) || info.Effects == null || info.Effects.EffectsList == null)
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

        protected override bool Read(out string error)
        {
            return ReadEffects(out error);
        }
    }
}
