using System;
using System.Drawing;
using System.Windows.Forms;
using SELDATRO.Editor;
using SELDATRO.RuntimeEngine;

namespace RenlaNor
{
	/// <summary>
	/// Dialog that simulates the layout of a graphic step by step: the runtime engine is composed
	/// from the layout, and a SimulatorPanel shows the layout and the step controls.
	/// </summary>
	public class SimulatorForm : Form
	{
		private System.ComponentModel.Container components = null;
		private Panel panelContent;
		private Button buttonClose;
		private Simulator _simulator;
		private SimulatorPanel _simulatorPanel;

		/// <summary>
		/// The event-driven engine takes its clock from the wall time; the other one advances by
		/// the step the user chooses.
		/// </summary>
		public SimulatorForm(LayoutGraphic graphic, bool useEventDrivenEngine)
		{
			InitializeComponent();
			this.FormBorderStyle = UIFramework.GetFormBorderStyleSizableWindows();
			this.ControlBox = UIFramework.GetControlBoxSetting();

			Composer composer = new Composer(graphic.LogicLayout, null);
			_simulator = useEventDrivenEngine ? composer.CreateEventDrivenSimulator() : composer.CreateSimulator(false);
			_simulator.ResetState();

			_simulatorPanel = new SimulatorPanel(graphic, _simulator, new ContextMenuAssembler(graphic), new SimulationValueEvaluator());
			_simulatorPanel.Dock = DockStyle.Fill;
			panelContent.Controls.Add(_simulatorPanel);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				if (_simulator != null)
				{
					_simulator.Dispose();
					_simulator = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelContent = new Panel();
			this.buttonClose = new Button();
			this.SuspendLayout();
			// 
			// panelContent
			// 
			this.panelContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelContent.Location = new Point(0, 0);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new Size(792, 528);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonClose.DialogResult = DialogResult.OK;
			this.buttonClose.Location = new Point(705, 538);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(75, 23);
			this.buttonClose.TabIndex = 1;
			this.buttonClose.Text = "Close";
			// 
			// SimulatorForm
			// 
			this.AcceptButton = this.buttonClose;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new Size(792, 573);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.panelContent);
			this.MinimizeBox = false;
			this.Name = "SimulatorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Simulation";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
