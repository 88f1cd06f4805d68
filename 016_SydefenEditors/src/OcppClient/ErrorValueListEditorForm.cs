using Sydefen.Definitions.OcppClient;

namespace Sydefen.Editors.OcppClient
{
    /// <summary>
    /// The OCPP client's error numbers: one row an OCPP error code (its name fixed) with the number
    /// the charger's error register gives for it. EditValue gives a copy, so the list is only taken on
    /// OK.
    /// </summary>
    public class ErrorValueListEditorForm : NamedValueListEditorForm<ErrorValue>
    {
        public ErrorValueListEditorForm()
            : base("Errors", "Error")
        {
        }

        public ErrorValueList EditValue
        {
            get
            {
                return (ErrorValueList)new ErrorValueList { Values = Rows }.Clone();
            }
            set
            {
                SetRows(value != null ? ((ErrorValueList)value.Clone()).Values : null);
            }
        }
    }
}
