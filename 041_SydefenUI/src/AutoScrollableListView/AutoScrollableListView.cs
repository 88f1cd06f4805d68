/*
 * Shows a stack of command entries with the newest on top, from which the user picks how many to
 * apply at once. While the pointer moves over the list, every row from the top down to the hovered
 * one is selected and the label shows the count. A mouse down removes that row and all rows above
 * it. It sets _DataDeleted, raises HideControl_Event and then raises OnTriggerSelectedCommands
 * with the removed IDs. Showing the control again after a removal resets the selection, and
 * handler errors are logged through SimpleTrace.Error instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Utils;

namespace Sydefen.UI.AutoScrollableListView
{
	/// <summary>
	/// History list of undo or redo commands.
	/// </summary>
	public class AutoScrollableListView : XtraUserControl
	{
		/// <summary>
		/// Delegate definition for the event HideControl.
		/// </summary>
		public delegate void HideControl();

		/// <summary>
		/// Delegate definition to trigger the selected commands.
		/// </summary>
		public delegate void TriggerSelectedCommandsDelegate(List<UInt64> CommandIDs);

        /// <summary>
        /// Raised when the control shall be hidden.
        /// </summary>
		public event HideControl HideControl_Event;
		/// <summary>
		/// Raised to trigger the selected commands.
		/// </summary>
		public event TriggerSelectedCommandsDelegate OnTriggerSelectedCommands;
		/// <summary>
		/// Prefix of the label text, set through SetTypeName; a new value appears at the next mouse
		/// move.
		/// </summary>
		private string _Type = "Undo";
		private readonly string _Action = "Action(s)";
        /// <summary>
        /// Set once a click removes entries and never cleared here, so every later showing resets
        /// the selection.
        /// </summary>
        private bool _DataDeleted;
        private IContainer components;
        private Panel pAll;
        private Panel pLabel;
        private ListBoxControl lbcHistoryList;
        private System.Windows.Forms.Timer timer1;
        private Label lActions;

		/// <summary>
		/// Creates the control.
		/// </summary>
		public AutoScrollableListView()
		{
			InitializeComponent();
            // The label's resource text replaces the default suffix, and the label stays empty
            // until the pointer hovers a row.
            _Action = lActions.Text;
            lActions.Text = "";
        }
		/// <summary>
		/// Returns the size needed to show all entries.
		/// </summary>
		public System.Drawing.Size GetMaxSize()
		{
			// The result is 200 by 200 when the list is empty.
			int iMinWidth = 200, iMinHeight = 200;
			if (lbcHistoryList.Items.Count > 0)
			{
			    // With entries, the height is three label heights plus each entry's text height.
			    // The width is the widest text if that is over 200. Two entries measuring 150x16
			    // and 260x16 with a 20-pixel label give 260 by 92, so the height can drop below
			    // 200.
			    iMinHeight = lActions.Height * 3;
				var size = new System.Drawing.SizeF();
				System.Drawing.Graphics graph = lbcHistoryList.CreateGraphics();
				foreach (ListViewCommandItem item in lbcHistoryList.Items)
				{
					size = graph.MeasureString(item.CommandText, lbcHistoryList.Font);
					if (size.Width > iMinWidth)
					{
						iMinWidth = Convert.ToInt32(size.Width);
					}
					iMinHeight += Convert.ToInt32(size.Height);
				}
			}

			return new System.Drawing.Size(iMinWidth, iMinHeight);
						
		}
		/// <summary>
		/// Starts the timer.
		/// </summary>
		public void StartTimer()
		{
			   timer1.Enabled = true;
		}
		/// <summary>
		/// Stops the timer.
		/// </summary>
		public void StopTimer()
		{
			timer1.Enabled = false;
		}

		/// <summary>
		/// Sets the type name shown in the label.
		/// </summary>
		public void SetTypeName(string Name)
		{
			_Type = Name;
		}

		/// <summary>
		/// Add the passed action to the list
		/// </summary>
		public void AddAction(UInt64 CommandID, string CommandText)
		{
		    var listItem = new ListViewCommandItem(CommandID, CommandText);
			// Inserting at 0 keeps the newest entry on top and selected; MouseDown casts every
			// item back to ListViewCommandItem.
			lbcHistoryList.Items.Insert(0, listItem);
		    lbcHistoryList.SelectedItem = listItem;
		}

		/// <summary>
		/// Clears the control content
		/// </summary>
		public void Clear()
		{
			lbcHistoryList.Items.Clear();
		}

		#region Private methods
		private void listBoxControl1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		    try
		    {
		        int index = lbcHistoryList.IndexFromPoint(e.Location);

		        var cmds = new List<UInt64>();

		        // Walking downward keeps the lower indices valid while rows are removed, and
		        // inserting at the front keeps the IDs in list order. For the list C, B, A with B
		        // clicked, cmds becomes C, B and only A remains. A negative index skips the loop,
		        // and the events are still raised with an empty list.
		        for (int i = index; i >= 0; i--)
		        {
		            var item = (ListViewCommandItem) lbcHistoryList.Items[i];

		            cmds.Insert(0, item.CommandID);
                    lbcHistoryList.Items.RemoveAt(i);
		        }
		        _DataDeleted = true;

		        if (HideControl_Event != null)
		        {
		            HideControl_Event();
		        }
		        if (OnTriggerSelectedCommands != null)
		        {
		            OnTriggerSelectedCommands(cmds);
		        }
		    }
		    catch (Exception ex)
		    {
		        SimpleTrace.Error(ex.ToString());
            }
		}

		private void listBoxControl1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		    try
		    {
		        int index = lbcHistoryList.IndexFromPoint(e.Location);

		        lbcHistoryList.Focus();

		        // Rows 0 through index are selected first, and the range check then deselects the
		        // rows below and sets the label. For example, index 2 with type Undo gives "Undo
		        // 3" followed by the suffix.
		        SelectRowsWithLowerIndex(index);

		        if ((index > -1) && (index + 1 <= this.lbcHistoryList.ItemCount))
		        {
		            DeselectRowsWithHigherIndex(index);
		            lActions.Text = String.Format("{0} {1} {2}", _Type, index + 1, _Action);
		        }
		    }
		    catch (Exception ex)
		    {
                SimpleTrace.Error(ex.ToString());
            }		
		}

		private void DeselectRowsWithHigherIndex(int Index)
		{
			for (int i = 0; i < this.lbcHistoryList.ItemCount; i++)
			{
				if (i > Index)
				{
					lbcHistoryList.SetSelected(i, false);
				}
			}
		}

		private void SelectRowsWithLowerIndex(int Index)
		{
			for (int i = 0; i < this.lbcHistoryList.ItemCount; i++)
			{
				if (i <= Index)
				{
					lbcHistoryList.SetSelected(i, true);
				}
			}
		}
		#endregion

		private void timer1_Tick(object sender, System.EventArgs e)
		{

		    try
		    {
		        // Moves the cursor one pixel up-left and back again, so it ends where it was. The
		        // move produces mouse-move input, which lets the hover selection refresh while the
		        // pointer rests.
		        Cursor.Position = new Point(Cursor.Position.X - 1, Cursor.Position.Y - 1);
		        Cursor.Position = new Point(Cursor.Position.X + 1, Cursor.Position.Y + 1);
		    }
		    catch (ThreadAbortException)
		    {
		        // Cancels a pending thread abort so that the tick does not end the thread.
		        Thread.ResetAbort();
		    }
		    catch (Exception ex)
		    {
		        SimpleTrace.Error(ex.ToString());
		    }
		}

		private void UndoRedoHistory_VisibleChanged(object sender, EventArgs e)
		{
		    try
		    {
		        // After a removal, showing the control again selects only the first row and clears
		        // the label.
		        if (_DataDeleted && Visible)
		        {
		            DeselectRowsWithHigherIndex(0);
		            lbcHistoryList.SetSelected(0, true);
		            lActions.Text = "";
		        }
		        // An empty list asks the owner to hide the control, whether the control is
		        // becoming visible or hidden.
		        if (lbcHistoryList.ItemCount <= 0)
		        {
		            if (HideControl_Event != null)
		            {
		                HideControl_Event();
		            }
		        }
		    }
		    catch (Exception ex)
		    {
		        SimpleTrace.Error(ex.ToString());
		    }
		}


		private void lbcHistoryList_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
		    try
		    {
		        var s = lbcHistoryList.GetItemText(e.Index);

                // Each item reports twice its measured text width, so 80 pixels becomes 160.
                e.ItemWidth = Convert.ToInt32(e.Graphics.MeasureString(s, lbcHistoryList.Font).Width*2.0f);
		    }
		    catch (Exception ex)
		    {
		        SimpleTrace.Error(ex.ToString());
		    }
		}

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoScrollableListView));
		    this.pAll = new System.Windows.Forms.Panel();
		    this.pLabel = new System.Windows.Forms.Panel();
		    this.lActions = new System.Windows.Forms.Label();
		    this.lbcHistoryList = new DevExpress.XtraEditors.ListBoxControl();
		    this.timer1 = new System.Windows.Forms.Timer();
		    this.pAll.SuspendLayout();
		    this.pLabel.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.lbcHistoryList)).BeginInit();
		    this.SuspendLayout();
		    // 
		    // pAll
		    // 
		    this.pAll.Controls.Add(this.pLabel);
		    this.pAll.Controls.Add(this.lbcHistoryList);
		    resources.ApplyResources(this.pAll, "pAll");
		    this.pAll.Name = "pAll";
		    // 
		    // pLabel
		    // 
		    this.pLabel.Controls.Add(this.lActions);
		    resources.ApplyResources(this.pLabel, "pLabel");
		    this.pLabel.Name = "pLabel";
		    // 
		    // lActions
		    // 
		    resources.ApplyResources(this.lActions, "lActions");
		    this.lActions.Name = "lActions";
		    // 
		    // lbcHistoryList
		    // 
		    this.lbcHistoryList.Appearance.Options.UseTextOptions = true;
		    this.lbcHistoryList.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
		    this.lbcHistoryList.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
		    this.lbcHistoryList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
		    resources.ApplyResources(this.lbcHistoryList, "lbcHistoryList");
		    this.lbcHistoryList.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Standard;
		    this.lbcHistoryList.ItemHeight = 24;
		    this.lbcHistoryList.Name = "lbcHistoryList";
		    this.lbcHistoryList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
		    this.lbcHistoryList.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbcHistoryList_MeasureItem);
		    this.lbcHistoryList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listBoxControl1_MouseDown);
		    this.lbcHistoryList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxControl1_MouseMove);
		    // 
		    // timer1
		    // 
		    this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
		    // 
		    // AutoScrollableListView
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.pAll);
		    this.Name = "AutoScrollableListView";
		    this.VisibleChanged += new System.EventHandler(this.UndoRedoHistory_VisibleChanged);
		    this.pAll.ResumeLayout(false);
		    this.pLabel.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.lbcHistoryList)).EndInit();
		    this.ResumeLayout(false);
		}
		#endregion
	}
	/// <summary>
	/// Entry of the history list holding a command.
	/// </summary>
	public class ListViewCommandItem
	{
		/// <summary>
		/// Creates an entry for the passed command.
		/// </summary>
		public ListViewCommandItem(UInt64 cmdID, string cmdText)
		{
			CommandID = cmdID;
			CommandText = cmdText;
		}
		/// <summary>
		/// ID of the command.
		/// </summary>
		public UInt64 CommandID;
		/// <summary>
		/// Text of the command.
		/// </summary>
		public string CommandText = string.Empty;

		/// <summary>
		/// Returns the command text.
		/// </summary>
		public override string ToString()
		{
			// The list box shows each entry by this text.
			return CommandText;
		}

	}
}
