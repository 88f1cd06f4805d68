using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SELDATRO.Editor;
using SELDATRO.RuntimeEngine;

namespace RenlaNor
{
	/// <summary>
	/// Asks the user for new input values during a simulation and shows the signals of a component,
	/// both through small dialogs.
	/// </summary>
	public class SimulationValueEvaluator : ISimulationValueEvaluator
	{
		public SimulationValueEvaluator()
		{
		}

		#region ISimulationValueEvaluator Members

		/// <summary>
		/// Opens QuerySimulationValueForm for the input's data type at the given screen point; only
		/// OK with a value gives true.
		/// </summary>
		public bool QueryNewValueFor(IInputComponent component, Point pointOfElement, out Value newValue)
		{
			newValue = Value.CreateDefault(component.DataType);
			using (QuerySimulationValueForm form = new QuerySimulationValueForm(component.Element, component.DataType))
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Location = pointOfElement;
				if (form.ShowDialog() == DialogResult.OK)
				{
					newValue = form.EnteredValue;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Lists each out point of the component with its value and whether it is new in this step.
		/// </summary>
		public void DisplayComponentValues(IComponent component)
		{
			StringBuilder text = new StringBuilder();
			if (component.Signals != null)
			{
				foreach (PointSignal signal in component.Signals)
				{
					text.AppendFormat("{0}: {1} ({2})", signal.NameOfPoint, signal.Signal.Value.ToString(),
						UserMessages.GetIsNewString(signal.Signal.IsNew));
					text.Append(Environment.NewLine);
				}
			}
			MessageBox.Show(text.ToString(), component.Element.GetName());
		}

		#endregion
	}
}
