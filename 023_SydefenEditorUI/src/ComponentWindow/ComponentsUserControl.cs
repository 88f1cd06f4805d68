using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.MakroPanel;
using Sydefen.Editor.Definitions.DragAndDrop;
using Sydefen.Editor.UI.CustomizedDevExpress;

namespace Sydefen.Editor.UI.ComponentWindow
{
    /// <summary>
    /// The palette of the components window: the navigation bar the presenter fills with a group a
    /// component group (and the macros and ScadaComps), each item holding its component type,
    /// macro or ScadaComp info. An item dragged onto a page creates what it holds there (the
    /// page takes a ComponentCreateDragAndDropPacket).
    /// </summary>
    public class ComponentsUserControl : NonTransparentXtraUserControl, IComponentsView
    {
        #region Attributes
        private readonly NavBarControl _NavBar = new NavBarControl();
        private NavBarItemLink _PressedLink;
        private Point _PressedAt;
        #endregion Attributes

        #region Constructors
        public ComponentsUserControl()
        {
            _NavBar.Dock = DockStyle.Fill;
            _NavBar.SmallImages = new ImageCollection();
            _NavBar.MouseDown += NavBar_MouseDown;
            _NavBar.MouseMove += NavBar_MouseMove;
            Controls.Add(_NavBar);
        }
        #endregion Constructors

        #region IComponentsView
        public XtraUserControl UControl
        {
            get { return this; }
        }

        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
        }

        /// <summary>
        /// No component is placed while the simulation runs.
        /// </summary>
        public void ToggleSimulationMode(bool bSimulationActive)
        {
            Enabled = !bSimulationActive;
        }

        public NavBarControl GetNavBarControl()
        {
            return _NavBar;
        }
        #endregion IComponentsView

        #region Drag and drop
        private void NavBar_MouseDown(object sender, MouseEventArgs e)
        {
            NavBarHitInfo hi = _NavBar.CalcHitInfo(e.Location);
            _PressedLink = e.Button == MouseButtons.Left && hi.InLink ? hi.Link : null;
            _PressedAt = e.Location;
        }

        /// <summary>
        /// Starts the drag once the mouse left the drag rectangle around the pressed point.
        /// </summary>
        private void NavBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (_PressedLink == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            Size drag = SystemInformation.DragSize;
            Rectangle rect = new Rectangle(_PressedAt.X - drag.Width / 2, _PressedAt.Y - drag.Height / 2, drag.Width, drag.Height);
            if (!rect.Contains(e.Location))
            {
                object tag = _PressedLink.Item.Tag;
                _PressedLink = null;
                ComponentCreateDragAndDropPacket packet = new ComponentCreateDragAndDropPacket()
                {
                    ComponentTypePresentation = tag as IComponentTypeInfo,
                    MakroComponentPresentation = tag as MakroComponentInfo,
                    ScadaCompInfoPresentation = tag as ScadaCompInfo
                };
                DoDragDrop(packet, DragDropEffects.Copy);
            }
        }
        #endregion Drag and drop
    }
}
