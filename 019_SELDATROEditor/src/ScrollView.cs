using System;
using System.Windows.Forms;
using System.Drawing;

namespace SELDATRO.Editor
{
    class ScrollView : System.Windows.Forms.Panel, System.Windows.Forms.IContainerControl
    {
        private LayoutPanel _editPanel;
        private Brush _brush;

        internal ScrollView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// on resize the layout panel must adjusted to the client size of the control
        /// if size has smaller size than ClientSize of control
        /// otherwise the ClientSize has to be adjusted to the size of our child panel.
        /// </summary>
        private void ValidateChildSize()
        {
            if (_editPanel != null)
            {
                // The child never shrinks below the layout panel's minimum size, and grows to fill
                // the client area when the view is larger; e.g. minimum 300x900 in a 500x400
                // client gives 500x900, so only vertical scrolling is offered.
                Size wantSize = _editPanel.MinumumSize;
                Size newChildSize = wantSize;

                if (wantSize.Width < this.ClientSize.Width)
                    newChildSize.Width = this.ClientSize.Width;
                if (wantSize.Height < this.ClientSize.Height)
                    newChildSize.Height = this.ClientSize.Height;

                _editPanel.Size = newChildSize;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Validated before the base call so the child already has its new size when
            // SizeChanged handlers run.
            this.ValidateChildSize();
            base.OnSizeChanged(e);
        }

        protected override void OnResize(EventArgs e)
        {
            this.ValidateChildSize();
            base.OnResize(e);
        }

        private void InitializeComponent()
        {
            _brush = new SolidBrush(SystemColors.Window);
            this.BackColor = SystemColors.ActiveCaption;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ControlAdded += new ControlEventHandler(OnControlAdded);
        }

        /// <summary>
        /// Activate a different control.  Always return true because
        /// we don't care what has focus inside of the text panel.
        /// </summary>
        public bool ActivateControl(Control active)
        {
            // Focus changes inside the view are always accepted.
            return true;
        }

        /// <summary>
        /// implicit IContainerControl.ActiveControl property implementation
        /// </summary>
        public Control ActiveControl
        {
            get
            {
                // Never reports an active child, so the container does not track focus among its
                // children.
                return null;
            }
            set
            {
                foreach (Control ctrl in Controls)
                {
                }
            }
        }

        /// <summary>
        /// Returns the LayoutPanel as child of the scrollview.
        /// </summary>
        public LayoutPanel EditPanel
        {
            get
            {
                return _editPanel;
            }
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is LayoutPanel)
            {
                if (_editPanel == null)
                {
                    // Only the first LayoutPanel is adopted; its minimum size and back color drive
                    // this view's layout and painting.
                    _editPanel = (LayoutPanel)e.Control;
                    _editPanel.MinimumSizeChanged += new EventHandler(OnEditPanelMinimumSizeChanged);
                    _editPanel.BackColorChanged += new EventHandler(OnEditPanelBackColorChanged);
                    CreateBrushForEditPanelsBackColor();
                    return;
                }
                else
                {
                    // A second LayoutPanel is rejected, because the events and brush are bound to
                    // exactly one panel.
                    throw new System.ArgumentException("Edit panel should only be added once!");
                }
            }
        }

        private void OnEditPanelMinimumSizeChanged(object sender, EventArgs e)
        {
            ValidateChildSize();
        }

        private void OnPaint(object sender, PaintEventArgs e)
        {
            // The uncovered area is filled with the edit panel's back color, so the region around
            // a smaller child matches the layout's background.
            e.Graphics.FillRectangle(_brush, e.ClipRectangle);
        }

        private void CreateBrushForEditPanelsBackColor()
        {
            if (_brush != null)
            {
                // The old brush is disposed before it is replaced, so a back color change does not
                // leak a GDI brush.
                _brush.Dispose();
            }

            _brush = new SolidBrush(_editPanel.BackColor);
        }

        private void OnEditPanelBackColorChanged(object sender, EventArgs e)
        {
            CreateBrushForEditPanelsBackColor();
        }
    }
}
