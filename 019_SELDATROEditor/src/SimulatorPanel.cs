/*
 * Hosts a layout view next to controls that advance a Simulator by a chosen time step. The full
 * constructor builds the designer controls, gives the LayoutGraphic and menu assembler to the
 * embedded EditPanel, fills the time-base list and subscribes to double clicks. Pressing the step
 * button turns the numeric value and time base into a TimeSpan, sets it as the simulator interval,
 * runs one step and redraws. Double-clicking an input element asks the value evaluator for a new
 * value and triggers it. Double-clicking any other non-output element shows that component's
 * values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using SELDATRO.RuntimeEngine;
using System.Windows.Forms;
using SELDATRO.CustomWindowsControls;
using SELDATRO.Editor.Interfaces;
using LorviTor;
using SELDATRO.LoggingFramework.Log;

namespace SELDATRO.Editor
{
	/// <summary>
	/// SimulationPanel is derived from a UserControl and contains a topology view and the
	/// buttons to run a simulation.
	/// </summary>
	public class SimulatorPanel : System.Windows.Forms.UserControl
	{
		#region private controls
		private System.Windows.Forms.Panel panelCommands;
		private SELDATRO.Editor.EditPanel panelContent;
		#endregion
		#region Private members

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonCalculateNextStep;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownNextStep;
		private System.Windows.Forms.ComboBox comboBoxTimeBase;
		/// <summary>
		/// Shared with the caller; its components are looked up on double click, and the step
		/// button advances it.
		/// </summary>
		private SELDATRO.RuntimeEngine.Simulator _simulator;
		/// <summary>
		/// May be null, in which case a double click only returns focus to the view.
		/// </summary>
		private ISimulationValueEvaluator _valueEvaluator;

		#endregion

		/// <summary>
		/// Parameterless constructor for instantiation from a container application
		/// </summary>
		public SimulatorPanel()
		{
			//Does nothing!!!
		}

		/// <summary>
		/// Constructor with simulator parameter
		/// </summary>
		/// <param name="simulator">Simulator for that panel</param>
		public SimulatorPanel(LayoutGraphic graphic, Simulator simulator, IContextMenuAssembler menuAssembler, ISimulationValueEvaluator valueEvaluator)
		{
			// Creates the child controls first, because every later step in this constructor uses
			// them.
			InitializeComponent();

			_valueEvaluator = valueEvaluator;
			_simulator = simulator;

			// The EditPanel is created in InitializeComponent without arguments, so it receives
			// the graphic and menu assembler here, before Freeze is called.
			this.panelContent.DeferredConstructor(graphic, menuAssembler);
			this.panelContent.Freeze();


			// Minimum 1 keeps the step positive. The decimal maximum is far above what
			// GetTimeSpanFromControls can turn into an int, so large entries fail there and the
			// click handler reports them.
			this.numericUpDownNextStep.Maximum = decimal.MaxValue;
			this.numericUpDownNextStep.Minimum = 1;

			this.comboBoxTimeBase.Items.Clear();
			foreach (TimeBase val in Enum.GetValues(typeof(TimeBase)))
			{
				this.comboBoxTimeBase.Items.Add(new ComboBoxItem(val));
			}
			// Items were added in enum order, so each index equals its enum value: Second is 1,
			// which makes seconds the default.
			this.comboBoxTimeBase.SelectedIndex = (int)TimeBase.Second;

			panelContent.DoubleClicked += new EditPanel.DoubleClickHandler(panelContent_DoubleClicked);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SimulatorPanel));
			this.panelCommands = new System.Windows.Forms.Panel();
			this.comboBoxTimeBase = new System.Windows.Forms.ComboBox();
			this.numericUpDownNextStep = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonCalculateNextStep = new System.Windows.Forms.Button();
			this.panelContent = new EditPanel();
			this.panelCommands.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNextStep)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCommands
			// 
			this.panelCommands.AccessibleDescription = resources.GetString("panelCommands.AccessibleDescription");
			this.panelCommands.AccessibleName = resources.GetString("panelCommands.AccessibleName");
			this.panelCommands.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelCommands.Anchor")));
			this.panelCommands.AutoScroll = ((bool)(resources.GetObject("panelCommands.AutoScroll")));
			this.panelCommands.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelCommands.AutoScrollMargin")));
			this.panelCommands.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelCommands.AutoScrollMinSize")));
			this.panelCommands.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelCommands.BackgroundImage")));
			this.panelCommands.Controls.Add(this.comboBoxTimeBase);
			this.panelCommands.Controls.Add(this.numericUpDownNextStep);
			this.panelCommands.Controls.Add(this.label1);
			this.panelCommands.Controls.Add(this.buttonCalculateNextStep);
			this.panelCommands.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelCommands.Dock")));
			this.panelCommands.Enabled = ((bool)(resources.GetObject("panelCommands.Enabled")));
			this.panelCommands.Font = ((System.Drawing.Font)(resources.GetObject("panelCommands.Font")));
			this.panelCommands.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelCommands.ImeMode")));
			this.panelCommands.Location = ((System.Drawing.Point)(resources.GetObject("panelCommands.Location")));
			this.panelCommands.Name = "panelCommands";
			this.panelCommands.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelCommands.RightToLeft")));
			this.panelCommands.Size = ((System.Drawing.Size)(resources.GetObject("panelCommands.Size")));
			this.panelCommands.TabIndex = ((int)(resources.GetObject("panelCommands.TabIndex")));
			this.panelCommands.Text = resources.GetString("panelCommands.Text");
			this.panelCommands.Visible = ((bool)(resources.GetObject("panelCommands.Visible")));
			// 
			// comboBoxTimeBase
			// 
			this.comboBoxTimeBase.AccessibleDescription = resources.GetString("comboBoxTimeBase.AccessibleDescription");
			this.comboBoxTimeBase.AccessibleName = resources.GetString("comboBoxTimeBase.AccessibleName");
			this.comboBoxTimeBase.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxTimeBase.Anchor")));
			this.comboBoxTimeBase.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxTimeBase.BackgroundImage")));
			this.comboBoxTimeBase.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxTimeBase.Dock")));
			this.comboBoxTimeBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTimeBase.Enabled = ((bool)(resources.GetObject("comboBoxTimeBase.Enabled")));
			this.comboBoxTimeBase.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxTimeBase.Font")));
			this.comboBoxTimeBase.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxTimeBase.ImeMode")));
			this.comboBoxTimeBase.IntegralHeight = ((bool)(resources.GetObject("comboBoxTimeBase.IntegralHeight")));
			this.comboBoxTimeBase.ItemHeight = ((int)(resources.GetObject("comboBoxTimeBase.ItemHeight")));
			this.comboBoxTimeBase.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxTimeBase.Location")));
			this.comboBoxTimeBase.MaxDropDownItems = ((int)(resources.GetObject("comboBoxTimeBase.MaxDropDownItems")));
			this.comboBoxTimeBase.MaxLength = ((int)(resources.GetObject("comboBoxTimeBase.MaxLength")));
			this.comboBoxTimeBase.Name = "comboBoxTimeBase";
			this.comboBoxTimeBase.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxTimeBase.RightToLeft")));
			this.comboBoxTimeBase.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxTimeBase.Size")));
			this.comboBoxTimeBase.TabIndex = ((int)(resources.GetObject("comboBoxTimeBase.TabIndex")));
			this.comboBoxTimeBase.Text = resources.GetString("comboBoxTimeBase.Text");
			this.comboBoxTimeBase.Visible = ((bool)(resources.GetObject("comboBoxTimeBase.Visible")));
			// 
			// numericUpDownNextStep
			// 
			this.numericUpDownNextStep.AccessibleDescription = resources.GetString("numericUpDownNextStep.AccessibleDescription");
			this.numericUpDownNextStep.AccessibleName = resources.GetString("numericUpDownNextStep.AccessibleName");
			this.numericUpDownNextStep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numericUpDownNextStep.Anchor")));
			this.numericUpDownNextStep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numericUpDownNextStep.Dock")));
			this.numericUpDownNextStep.Enabled = ((bool)(resources.GetObject("numericUpDownNextStep.Enabled")));
			this.numericUpDownNextStep.Font = ((System.Drawing.Font)(resources.GetObject("numericUpDownNextStep.Font")));
			this.numericUpDownNextStep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numericUpDownNextStep.ImeMode")));
			this.numericUpDownNextStep.Location = ((System.Drawing.Point)(resources.GetObject("numericUpDownNextStep.Location")));
			this.numericUpDownNextStep.Name = "numericUpDownNextStep";
			this.numericUpDownNextStep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numericUpDownNextStep.RightToLeft")));
			this.numericUpDownNextStep.Size = ((System.Drawing.Size)(resources.GetObject("numericUpDownNextStep.Size")));
			this.numericUpDownNextStep.TabIndex = ((int)(resources.GetObject("numericUpDownNextStep.TabIndex")));
			this.numericUpDownNextStep.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numericUpDownNextStep.TextAlign")));
			this.numericUpDownNextStep.ThousandsSeparator = ((bool)(resources.GetObject("numericUpDownNextStep.ThousandsSeparator")));
			this.numericUpDownNextStep.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numericUpDownNextStep.UpDownAlign")));
			this.numericUpDownNextStep.Visible = ((bool)(resources.GetObject("numericUpDownNextStep.Visible")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// buttonCalculateNextStep
			// 
			this.buttonCalculateNextStep.AccessibleDescription = resources.GetString("buttonCalculateNextStep.AccessibleDescription");
			this.buttonCalculateNextStep.AccessibleName = resources.GetString("buttonCalculateNextStep.AccessibleName");
			this.buttonCalculateNextStep.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCalculateNextStep.Anchor")));
			this.buttonCalculateNextStep.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCalculateNextStep.BackgroundImage")));
			this.buttonCalculateNextStep.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCalculateNextStep.Dock")));
			this.buttonCalculateNextStep.Enabled = ((bool)(resources.GetObject("buttonCalculateNextStep.Enabled")));
			this.buttonCalculateNextStep.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCalculateNextStep.FlatStyle")));
			this.buttonCalculateNextStep.Font = ((System.Drawing.Font)(resources.GetObject("buttonCalculateNextStep.Font")));
			this.buttonCalculateNextStep.Image = ((System.Drawing.Image)(resources.GetObject("buttonCalculateNextStep.Image")));
			this.buttonCalculateNextStep.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCalculateNextStep.ImageAlign")));
			this.buttonCalculateNextStep.ImageIndex = ((int)(resources.GetObject("buttonCalculateNextStep.ImageIndex")));
			this.buttonCalculateNextStep.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCalculateNextStep.ImeMode")));
			this.buttonCalculateNextStep.Location = ((System.Drawing.Point)(resources.GetObject("buttonCalculateNextStep.Location")));
			this.buttonCalculateNextStep.Name = "buttonCalculateNextStep";
			this.buttonCalculateNextStep.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCalculateNextStep.RightToLeft")));
			this.buttonCalculateNextStep.Size = ((System.Drawing.Size)(resources.GetObject("buttonCalculateNextStep.Size")));
			this.buttonCalculateNextStep.TabIndex = ((int)(resources.GetObject("buttonCalculateNextStep.TabIndex")));
			this.buttonCalculateNextStep.Text = resources.GetString("buttonCalculateNextStep.Text");
			this.buttonCalculateNextStep.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCalculateNextStep.TextAlign")));
			this.buttonCalculateNextStep.Visible = ((bool)(resources.GetObject("buttonCalculateNextStep.Visible")));
			this.buttonCalculateNextStep.Click += new System.EventHandler(this.buttonCalculateNextStep_Click);
			// 
			// panelContent
			// 
			this.panelContent.AccessibleDescription = resources.GetString("panelContent.AccessibleDescription");
			this.panelContent.AccessibleName = resources.GetString("panelContent.AccessibleName");
			this.panelContent.AllowDrop = true;
			this.panelContent.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelContent.Anchor")));
			this.panelContent.AutoScroll = ((bool)(resources.GetObject("panelContent.AutoScroll")));
			this.panelContent.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelContent.AutoScrollMargin")));
			this.panelContent.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelContent.AutoScrollMinSize")));
			this.panelContent.BackColor = System.Drawing.SystemColors.Control;
			this.panelContent.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelContent.BackgroundImage")));
			this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelContent.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelContent.Dock")));
			this.panelContent.Enabled = ((bool)(resources.GetObject("panelContent.Enabled")));
			this.panelContent.Font = ((System.Drawing.Font)(resources.GetObject("panelContent.Font")));
			this.panelContent.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelContent.ImeMode")));
			this.panelContent.Location = ((System.Drawing.Point)(resources.GetObject("panelContent.Location")));
			this.panelContent.Name = "panelContent";
			this.panelContent.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelContent.RightToLeft")));
			this.panelContent.Size = ((System.Drawing.Size)(resources.GetObject("panelContent.Size")));
			this.panelContent.TabIndex = ((int)(resources.GetObject("panelContent.TabIndex")));
			this.panelContent.Text = resources.GetString("panelContent.Text");
			this.panelContent.Visible = ((bool)(resources.GetObject("panelContent.Visible")));
			// 
			// SimulatorPanel
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.panelCommands);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "SimulatorPanel";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.panelCommands.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNextStep)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Double click dispatching operation

		/// <summary>
		/// Receives the object under the double click from the EditPanel; anything that is not a
		/// GraphicalElement is ignored.
		/// </summary>
		private void panelContent_DoubleClicked(object hasBeenClicked)
		{
			if (this._valueEvaluator != null)
			{
				// yes, this object hast been clicked, so we know, what it is:
				if (hasBeenClicked is GraphicalElement)
				{
					LorviTor.IElement element = ((GraphicalElement) hasBeenClicked).LogicElement;

					// an input?
					if (element.TemplateId == Definitions.TemplateDefinitions.TemplateIdInput)
					{
						// Input components are found by element id in the simulator's input table,
						// without the linear search used for other elements.
						SELDATRO.RuntimeEngine.IInputComponent component = 
							this._simulator.InElementComponents[element.GetId()] as SELDATRO.RuntimeEngine.IInputComponent;
						SELDATRO.RuntimeEngine.Value value = new Value();
						
						// query for value:
						if (_valueEvaluator.QueryNewValueFor(
							component,
							this.panelContent.GetGraphicElementPositionInScreenCoordinates((GraphicalElement)hasBeenClicked),
							out value))
						{
							// yes, we can change the value:
							component.Trigger(value);
							// update the view:
							this.panelContent.LayoutGraphic.RefreshAllElements();
							// Elements are first refreshed from the new simulated state, then the
							// graphic and the control are redrawn so the triggered value shows at
							// once.
							this.panelContent.LayoutGraphic.EnforceRedraw();
							this.panelContent.Refresh();
						}
					}
					else if(element.TemplateId != Definitions.TemplateDefinitions.TemplateIdOutput)
					{
						// display the component's value:
						SELDATRO.RuntimeEngine.IComponent component = GetComponetOfElement(element);
						// Output elements match neither branch, so double-clicking one only
						// restores focus.
						_valueEvaluator.DisplayComponentValues(component);
					}
				}
			}
			// Runs after every double click, whichever branch was taken, and returns keyboard
			// focus to the view.
			this.panelContent.Focus();
		}

		/// <summary>
		/// Gets the Component instance for an Element instance
		/// </summary>
		/// <remarks>rather expensive when the simulator has a lot of data in its list</remarks>
		/// <param name="element">the element, whose component instance is needed</param>
		/// <returns>the component who represents the element</returns>
		/// <exception cref="System.ArgumentException">when there's no element in the simulators list</exception>
		private SELDATRO.RuntimeEngine.IComponent GetComponetOfElement(IElement element)
		{
			// Compares by reference, so only the exact IElement instance held by a component
			// matches; the cost grows with the number of components.
			foreach (SELDATRO.RuntimeEngine.Component comp in this._simulator.Components)
			{
				if (object.ReferenceEquals(comp.Element, element))
				{
					return comp;
				}
			}
			// Not caught in the double-click handler, so a missing component propagates out of it.
			throw new System.ArgumentException("No component found for element", "element");
		}

		#endregion

		/// <summary>
		/// Gets a TimeSpan structure from the combobox and numeric controls of this dialog
		/// </summary>
		/// <returns>TimeSpan structure that specifies the time that shall pass at simulation</returns>
		private TimeSpan GetTimeSpanFromControls()
		{
			// The DropDownList style limits the selection to the ComboBoxItem instances added in
			// the constructor.
			TimeBase timeBase = ((ComboBoxItem)this.comboBoxTimeBase.SelectedItem).Base;
			// Example: a value of 90 with Minute gives 90 minutes, i.e. 1h30m. A value above
			// int.MaxValue makes the cast throw OverflowException. A day count such as 20000000
			// exceeds the TimeSpan range and throws ArgumentOutOfRangeException.
			switch (timeBase)
			{
				case TimeBase.Millisecond:
					return new TimeSpan(0, 0, 0, 0, (int)this.numericUpDownNextStep.Value);
				case TimeBase.Second:
					return new TimeSpan(0, 0, 0, (int)this.numericUpDownNextStep.Value, 0);
				case TimeBase.Minute:
					return new TimeSpan(0, 0, (int)this.numericUpDownNextStep.Value, 0, 0);
				case TimeBase.Hour:
					return new TimeSpan(0, (int)this.numericUpDownNextStep.Value, 0, 0, 0);
				case TimeBase.Day:
					return new TimeSpan((int)this.numericUpDownNextStep.Value, 0, 0, 0, 0);
				// Reached only if TimeBase gains a member that is not handled above.
				default:
					throw new NotSupportedException(string.Format("Unsupported time base {0}", timeBase));
			}
		}
		/// <summary>
		/// Starts the simulation of the next step
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCalculateNextStep_Click(object sender, System.EventArgs e)
		{
			TimeSpan interval;
			// Both exceptions that GetTimeSpanFromControls raises for too large a step are shown
			// to the user, and the simulator is left untouched.
			try
			{
				interval = GetTimeSpanFromControls();
			}
			catch (OverflowException ex)
			{
				MessageBox.Show(this, ex.Message);
				return;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				MessageBox.Show(this, ex.Message);
				return;
			}
			// Assigned before PerformSimulationStep is called, so each click applies the span
			// currently shown in the controls.
			this._simulator.Interval = interval;
			this._simulator.PerformSimulationStep();
			// Only redraws here, unlike the input branch of the double-click handler, which also
			// refreshes all elements first.
			this.panelContent.LayoutGraphic.EnforceRedraw();
			this.panelContent.Refresh();
		}

		#region TimeBase related types
		/// <summary>
		/// Enum for the time base
		/// </summary>
		public enum TimeBase
		{
			Millisecond,
			Second,
			Minute,
			Hour,
			Day
		}
		/// <summary>
		/// Wraps a TimeBase for the combo box: ToString supplies the displayed text from
		/// UserMessages, and Base gives the value back.
		/// </summary>
		class ComboBoxItem
		{
			private TimeBase _timeBase;
			public ComboBoxItem(TimeBase timeBase)
			{
				_timeBase = timeBase;
			}
			public override string ToString()
			{
				return UserMessages.GetTimeBaseAsText(_timeBase);
			}
			public TimeBase Base
			{
				get
				{
					return _timeBase;
				}
			}
		}
		#endregion
	}
}
