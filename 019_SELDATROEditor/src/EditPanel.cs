using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LorviTor;

namespace SELDATRO.Editor
{
	public delegate void TriggerUpdateDelegate();

	public class EditPanel : System.Windows.Forms.Panel
	{
		private LayoutPanel _layoutPanel;
		private ScrollView panel1;
		private DoubleClickHandler _doubleClicked;

		public event DoubleClickHandler DoubleClicked
		{
			add
			{
				_doubleClicked += value;
			}
			remove
			{
				_doubleClicked -= value;
			}
		}

		private void InitializeComponent()
		{
            this.panel1 = new ScrollView();
            // 
            // panel1
            // 
            this.panel1.ActiveControl = null;
            this.panel1.AllowDrop = true;
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(17, 17);
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 0;
            // 
            // EditPanel
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.SystemColors.Control;
		}
		public EditPanel()
		{
            InitializeComponent();
		}

        //---sets up edit panel with layout panel within
        public void DeferredConstructor(LayoutGraphic graphic, SELDATRO.Editor.Interfaces.IContextMenuAssembler contextMenuAssembler)
        {
            // add scroll view to control
            Controls.Add(panel1);

            _layoutPanel = new LayoutPanel(graphic, contextMenuAssembler);
            // The layout panel must be added exactly once; the ScrollView throws on a second
            // LayoutPanel.
            panel1.Controls.Add(_layoutPanel);
            // Sized only after it is added, so the scroll view can adopt it and track its minimum
            // size from the start.
            _layoutPanel.ResizeToFitAllElementsVisible();
            _layoutPanel.DoubleClicked += new System.EventHandler(this._layoutPanel_DoubleClicked);

            _layoutPanel.OnTriggerUpdate += new TriggerUpdateDelegate(_layoutPanel_OnTriggerUpdate);
        }

        private void _layoutPanel_OnTriggerUpdate()
        {
            // Both panels are redrawn, so the area outside the layout panel is repainted too.
            _layoutPanel.Refresh();
            panel1.Refresh();
        }

        /// <summary>
        /// Returns the point of a GraphicalElement converted to screen coordinates.
        /// </summary>
        /// <param name="graphicElement">the GraphicalElement for which the screen position should be returned</param>
        /// <returns>The screen coordinates of the Top-Left corner of the graphicalElement</returns>
        public Point GetGraphicElementPositionInScreenCoordinates(GraphicalElement graphicElement)
        {
            // The element's position is converted from the layout panel's client coordinates, so
            // the scroll offset is taken into account.
            return _layoutPanel.PointToScreen(graphicElement.Position);
        }

        /// <summary>
        /// Returns the current loaded layout graphic.
        /// </summary>
        public LayoutGraphic LayoutGraphic	
        {	
            get	
            {	
                return(_layoutPanel.LayoutGraphic);	
            }	
        }	

        public void ClearLayout()
        {
            _layoutPanel.ClearLayout();
        }

        /// <summary>
        /// Deletes all selected items.
        /// </summary>
        public void DeleteSelectedItems()
        {
            // this function must only call confirmed delete
            // --> it removes all selected items
            // --> directly without any recalcutation
            _layoutPanel.ConfirmedDeleteSelectedItems();
        }

        public void StartTemplateDragDrop(IElementTemplate template, DragDropEffects allowedEffect)
        {
            _layoutPanel.StartTemplateDragDrop(template, allowedEffect);
            // The refresh runs after the drag call returns.
            _layoutPanel.Refresh();
        }

        public void ResizeToFitAllElementsVisible()
        {
            _layoutPanel.ResizeToFitAllElementsVisible();
        }

        private void _layoutPanel_DoubleClicked(object sender, System.EventArgs e)
        {
            // The handler receives the layout panel as the clicked object, not this panel.
            if (_doubleClicked != null)
                    _doubleClicked(sender);

        }

        public bool RasterEnabled
        {
            get { return _layoutPanel.RasterEnabled; }
            set { _layoutPanel.RasterEnabled = value; }
        }

        public bool Modified
        {
            get { return _layoutPanel.Modified; }
        }

        /// <summary>
        /// Stops updating the layout of the panel.
        /// This is necessary when clearing all the elements of
        /// the LayoutGraphic .
        /// </summary>
        public void Freeze()
        {
            _layoutPanel.Freeze();
        }

        /// <summary>
        /// Continue to update the panel's layout.
        /// Refreshs the layout panel.
        /// </summary>
        public void Unfreeze()
        {
            _layoutPanel.Unfreeze();
        }

		public delegate void DoubleClickHandler (object hasBeenClicked);
	}
}
