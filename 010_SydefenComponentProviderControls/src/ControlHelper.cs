/*
 * Two helper classes for an editor that places components on WPF canvases.
 * ControlDecoratorProvider attaches and removes the rubber-band selection adorner and the
 * resize-and-rotate adorner through OverlayAdornerService, always passing the first ScrollViewer
 * ancestor it ever finds. ControlUtils searches nested control trees for a component id, snaps
 * coordinates to a grid, and spaces selected components evenly. The spacing methods sort the
 * caller's list in place, read positions and sizes from the view models that ComponentModelFacade
 * returns for each control's PPCID Tag, and write new positions back through TriggerValue.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Sydefen.Utils;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Rotation;
using Sydefen.ComponentProvider.ControlsVisible.WPF.MakroPanel;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Utils.Sorting;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public class ControlDecoratorProvider
    {
        /// <summary>
        /// Searches the Applications PageAdornerDecorator initialy.
        /// </summary>
        private static FrameworkElement FindPageAdornerDecorator(FrameworkElement Cntrl)
        {
            // The result is cached in a static field for the whole process, so later calls return
            // the first ScrollViewer found, whatever Cntrl is passed; a null result is not cached
            // and the search repeats on the next call.
            if (null == _PageAdornerDecorator)
            {
                _PageAdornerDecorator = ControlHelper.FindParent<ScrollViewer>(Cntrl);
            }
            return _PageAdornerDecorator;
        }

        private static FrameworkElement _PageAdornerDecorator = null;
        private static Pen _RubberbandPen  = new Pen(Brushes.Gray, 1);
        private static SelectionAdorner _SlectionAdorner = null;

        /// <summary>
        /// Each call replaces the static adorner reference with a new SelectionAdorner drawn with
        /// the shared gray 1-pixel pen and returns it.
        /// </summary>
        public static SelectionAdorner CreateAndShowRubberbandDecorator(Canvas ElementToAdorn, Point? SelectionStartPoint)
        {
            _SlectionAdorner = new SelectionAdorner(ElementToAdorn, SelectionStartPoint, _RubberbandPen);
            OverlayAdornerService.AddAdorner(ElementToAdorn, _SlectionAdorner, new Rect(-2, -2, 4, 4), true, FindPageAdornerDecorator(ElementToAdorn));
            return _SlectionAdorner;
        }

        /// <summary>
        /// Removal goes through OverlayAdornerService only; the static adorner reference is left
        /// set.
        /// </summary>
        public static void HideAndDestroyRubberbandDecorator(FrameworkElement AdorningElement)
        {
            OverlayAdornerService.RemoveAdorner(AdorningElement);
        }
        
        /// <summary>
        /// Unlike the rubber band, this adorner is added with an empty rect and is not kept in a
        /// field; the caller holds the returned instance.
        /// </summary>
        public static UcResizeAndRotateAdorner CreateAndShowResizeAndRotateDecorator(FrameworkElement ElementToAdorn)
        {
            UcResizeAndRotateAdorner Adorner = new UcResizeAndRotateAdorner();
            OverlayAdornerService.AddAdorner(ElementToAdorn, Adorner, new Rect(0, 0, 0, 0), true, FindPageAdornerDecorator(ElementToAdorn)); 
            return Adorner;
        }

        public static void HideAndDestroyResizeAndRotateDecorator(FrameworkElement AdorningElement)
        {
            OverlayAdornerService.RemoveAdorner(AdorningElement);
        }
    }

    public class ControlUtils
    {
        /// <summary>
        /// Depth-first search that stops at the first match: each child's Tag is compared with id,
        /// then container children are searched through GetChilds and, for a MakroPanelControl,
        /// also through GetCanvasOpendChild. The foreach casts every element to
        /// EditorWrapperControl and every Tag to PPCID.
        /// </summary>
        public static bool FindComponent(PPCID id, UIElementCollection ControlCollection)
        {
            bool ReturnValue = false;

            foreach (EditorWrapperControl Cntrl in ControlCollection)
            {
                if (id == (PPCID)Cntrl.Tag)
                {
                    ReturnValue = true;
                    break;
                }

                if (Cntrl.Content is SydefenContainerControl)
                {
                    SydefenContainerControl ContainerCntrl = Cntrl.Content as SydefenContainerControl;
                    if (null != ContainerCntrl)
                    {
                        if (FindComponent(id, ContainerCntrl.GetChilds()))
                        {
                            ReturnValue = true;
                            break;
                        }

                        if ((ContainerCntrl is MakroPanelControl) && FindComponent(id, (ContainerCntrl as MakroPanelControl).GetCanvasOpendChild()))
                        {
                            ReturnValue = true;
                            break;
                        }
                    }
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Example with GridSize 10: PosX 23 gives rest 3, which is at most 5, so the offset is -3
        /// and the absolute X is 20; PosY 27 gives rest 7, offset 3, absolute Y 30. A remainder of
        /// exactly half snaps down, so 25 becomes 20. GridSize 0 throws DivideByZeroException.
        /// </summary>
        public static System.Drawing.Point SnapToGrid(bool bApplySnapToGrid, int PosX, int PosY, bool ReturnAbsolutePosition, int GridSize)
        {
            System.Drawing.Point PosSnapped = new System.Drawing.Point(0,0);
            int restX = PosX % GridSize;
            int restY = PosY % GridSize;

            // When snapping is off both offsets are zero, so the absolute result equals the input
            // and the relative result is (0,0).
            if (bApplySnapToGrid)
            {
                if (restX <= ((double)GridSize / 2.0))
                {
                    restX *= -1;
                }
                else
                {
                    restX = GridSize-restX;
                }
                if (restY <= ((double)GridSize / 2.0))
                {
                    restY *= -1;
                }
                else
                {
                    restY = GridSize-restY;
                } 
            }
            else
            {
                restX = 0;
                restY = 0;
            }

            // In relative mode only the correction offset is returned, for the caller to add to
            // its own position.
            if (ReturnAbsolutePosition)
            {
                PosSnapped.X = (PosX + restX);
                PosSnapped.Y = (PosY + restY);
            }
            else
            {
                PosSnapped.X = restX;
                PosSnapped.Y = restY;
            }

            return PosSnapped;
        }

        /// <summary>
        /// Keeps the topmost and bottommost components in place and moves only those between them.
        /// The total height comes from the controls, while the span is measured on the view models
        /// from the first component's Y to the last component's bottom.
        /// </summary>
        public static void SetEvenVerticalSpacing(EditorWrapperControlList ComponentList)
        {
            if (ComponentList.Count() >= 3)
            {
                double ComponentSumHeight = 0;
                double SummarizedVerticalDistance = 0;
                double EvenVerticalDistance = 0;
                string strErrorCode = null;

                foreach (EditorWrapperControl Control in ComponentList)
                {
                    ComponentSumHeight += Control.Height;
                }

                ComponentList.Sort(new UIElementTopComparer());
                EditorWrapperControl SydefenComponentLeft = ComponentList[0];
                EditorWrapperControl SydefenComponentRight = ComponentList[ComponentList.Count() - 1];
                SydefenComponentViewModel SydefenLeftComponentModel = ComponentModelFacade.Singleton.GetViewModel((PPCID)SydefenComponentLeft.Tag);
                SydefenComponentViewModel SydefenRightComponentModel = ComponentModelFacade.Singleton.GetViewModel((PPCID)SydefenComponentRight.Tag);

                SummarizedVerticalDistance = (SydefenRightComponentModel.Y + SydefenRightComponentModel.Height) - SydefenLeftComponentModel.Y;
                // Example: heights 10, 20 and 10, first Y 0, last Y 90: span 100, sum 40, gap (100
                // - 40) / 2 = 30; the middle component is set to Y 0 + 10 + 30 = 40, which leaves
                // 30 up to the last one.
                EvenVerticalDistance = (SummarizedVerticalDistance - ComponentSumHeight) / (ComponentList.Count() - 1);

                // The loop stops before the last pair, so the bottom component is never moved.
                // Each new Y is built from the previous component's view-model Y, which the
                // previous iteration has just set, so the chain relies on TriggerValue updating
                // that value right away.
                for (int i = 0; i < ComponentList.Count() - 2; i++)
                {
                    SydefenComponentViewModel SydefenComponentVM = ComponentModelFacade.Singleton.GetViewModel((PPCID)ComponentList[i].Tag);
                    SydefenComponentViewModel SydefenComponentVMNeighbour = ComponentModelFacade.Singleton.GetViewModel((PPCID)ComponentList[i + 1].Tag);

                    SydefenComponentVMNeighbour.TriggerValue("Y", SydefenComponentVM.Y + SydefenComponentVM.Height + EvenVerticalDistance, ref strErrorCode);
                }
            }
        }

        /// <summary>
        /// Horizontal counterpart of SetEvenVerticalSpacing: it sorts by left edge, keeps the
        /// leftmost and rightmost components in place and spreads the free width evenly between
        /// them.
        /// </summary>
        public static void SetEvenHorizontalSpacing(EditorWrapperControlList ComponentList)
        {
            if (ComponentList.Count() >= 3)
            {
                double ComponentSumWidth = 0;
                double SummarizedHorizontalDistance = 0;
                double EvenHorizontalDistance = 0;
                string strErrorCode = null;

                foreach (EditorWrapperControl Control in ComponentList)
                {
                    ComponentSumWidth += Control.Width;
                }

                ComponentList.Sort(new UIElementLeftComparer());
                EditorWrapperControl SydefenComponentLeft = ComponentList[0];
                EditorWrapperControl SydefenComponentRight = ComponentList[ComponentList.Count() - 1];
                SydefenComponentViewModel SydefenLeftComponentModel = ComponentModelFacade.Singleton.GetViewModel((PPCID)SydefenComponentLeft.Tag);
                SydefenComponentViewModel SydefenRightComponentModel = ComponentModelFacade.Singleton.GetViewModel((PPCID)SydefenComponentRight.Tag);

                SummarizedHorizontalDistance = (SydefenRightComponentModel.X + SydefenRightComponentModel.Width) - SydefenLeftComponentModel.X;
                EvenHorizontalDistance = (SummarizedHorizontalDistance - ComponentSumWidth) / (ComponentList.Count() - 1);

                for (int i = 0; i < ComponentList.Count() - 2; i++)
                {
                    SydefenComponentViewModel SydefenComponentVM = ComponentModelFacade.Singleton.GetViewModel((PPCID)ComponentList[i].Tag);
                    SydefenComponentViewModel SydefenComponentVMNeighbour = ComponentModelFacade.Singleton.GetViewModel((PPCID)ComponentList[i + 1].Tag);

                    SydefenComponentVMNeighbour.TriggerValue("X", SydefenComponentVM.X + SydefenComponentVM.Width + EvenHorizontalDistance, ref strErrorCode);
                }
            }
        }

        /// <summary>
        /// The gap between the two leftmost components is taken as the current spacing, and every
        /// component after the first is moved so that each gap equals that spacing plus StepSize; a
        /// negative StepSize narrows the gaps.
        /// </summary>
        public static void ChangeEvenHorizontalSpacing(EditorWrapperControlList ComponentList, int StepSize)
        {
            if (ComponentList.Count() >= 2)
            {
                string strErrorCode = null;
                int oldHorizontalDistance = 0;

                ComponentList.Sort(new UIElementLeftComparer());
                PPCID ComponentFirstId = (PPCID)ComponentList[0].Tag;
                int ComponentFirstXPos = (int)ComponentModelFacade.Singleton.GetPropertyValue(ComponentFirstId, "X");
                int ComponentFirstWidth = (int)ComponentModelFacade.Singleton.GetPropertyValue(ComponentFirstId, "Width");

                ComponentFirstId = (PPCID)ComponentList[1].Tag;
                int ComponentSecondXPos = (int)ComponentModelFacade.Singleton.GetPropertyValue(ComponentFirstId, "X");

                // Example: first X 0 and Width 50, second X 60, so the old gap is 10; with
                // StepSize 5 the second component moves to X 65 and the third to 65 plus the
                // second's width plus 15.
                oldHorizontalDistance = ComponentSecondXPos - (ComponentFirstXPos + ComponentFirstWidth);


                // Unlike SetEvenHorizontalSpacing, this loop includes the last pair, so the
                // rightmost component also moves and the total width of the group changes.
                for (int i = 0; i < ComponentList.Count() - 1; i++)
                {
                    SydefenComponentViewModel SydefenComponentVM = ComponentModelFacade.Singleton.GetViewModel((PPCID)ComponentList[i].Tag);
                    SydefenComponentViewModel SydefenComponentVMNeighbour = ComponentModelFacade.Singleton.GetViewModel((PPCID)ComponentList[i + 1].Tag);

                    SydefenComponentVMNeighbour.TriggerValue("X", SydefenComponentVM.X + SydefenComponentVM.Width + oldHorizontalDistance + StepSize, ref strErrorCode);
                }
            }
        }
        
        /// <summary>
        /// Vertical counterpart of ChangeEvenHorizontalSpacing: the gap between the two topmost
        /// components, plus StepSize, becomes the gap between every pair of neighbours, and only
        /// the topmost component keeps its Y.
        /// </summary>
        public static void ChangeEvenVerticalSpacing(EditorWrapperControlList ComponentList, int StepSize)
        {
            if (ComponentList.Count() >= 2)
            {
                string strErrorCode = null;
                int oldVerticalDistance = 0;

                ComponentList.Sort(new UIElementTopComparer());
                PPCID ComponentFirstId = (PPCID)ComponentList[0].Tag;
                int ComponentFirstYPos = (int)ComponentModelFacade.Singleton.GetPropertyValue(ComponentFirstId, "Y");
                int ComponentFirstHeight = (int)ComponentModelFacade.Singleton.GetPropertyValue(ComponentFirstId, "Height");

                ComponentFirstId = (PPCID)ComponentList[1].Tag;
                int ComponentSecondYPos = (int)ComponentModelFacade.Singleton.GetPropertyValue(ComponentFirstId, "Y");

                oldVerticalDistance = ComponentSecondYPos - (ComponentFirstYPos + ComponentFirstHeight);


                for (int i = 0; i < ComponentList.Count() - 1; i++)
                {
                    SydefenComponentViewModel SydefenComponentVM = ComponentModelFacade.Singleton.GetViewModel((PPCID)ComponentList[i].Tag);
                    SydefenComponentViewModel SydefenComponentVMNeighbour = ComponentModelFacade.Singleton.GetViewModel((PPCID)ComponentList[i + 1].Tag);

                    SydefenComponentVMNeighbour.TriggerValue("Y", SydefenComponentVM.Y + SydefenComponentVM.Height + oldVerticalDistance + StepSize, ref strErrorCode);
                }
            }
        }
    }
}
