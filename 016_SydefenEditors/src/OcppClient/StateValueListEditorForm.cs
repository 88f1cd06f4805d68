using Sydefen.Definitions.OcppClient;

namespace Sydefen.Editors.OcppClient
{
    /// <summary>
    /// The OCPP client's state numbers: one row an OCPP state (its name fixed) with the number
    /// the charger's state register gives for it. EditValue gives a copy, so the list is only taken on
    /// OK.
    /// </summary>
    public class StateValueListEditorForm : NamedValueListEditorForm<StateValue>
    {
        public StateValueListEditorForm()
            : base("States", "State")
        {
        }

        public StateValueList EditValue
        {
            get
            {
                return (StateValueList)new StateValueList { Values = Rows }.Clone();
            }
            set
            {
                SetRows(value != null ? ((StateValueList)value.Clone()).Values : null);
            }
        }
    }
}
