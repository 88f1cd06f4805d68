/*
 * Builds undoable editor commands that align, space and restack selected components; each public
 * method appends PropertyChangeCommand objects to the caller's MacroCommand and does not change
 * values itself. Layout methods take WPF elements whose Tag holds the component's PPCID, sort them
 * with a position comparer, keep the first element (and, for even spacing, the last) fixed, and
 * compute new X or Y values from canvas positions or view-model properties. Z-order methods first
 * narrow the IDs to the active page and layer and queue nothing when any remaining component
 * already sits at the relevant border. Otherwise they process the components in Z order, shifting
 * siblings with the same page, layer and parent to make room. Page-level components of layer n use
 * a lower Z border of n*10000 and nested ones a border of 0, and the layer-removal method keeps
 * that scheme by lowering Z by 10000 when components drop one layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydefen.ComponentModel;
using Sydefen.ComponentProvider.ControlsBase.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Utils.Sorting;
using UIElementWPF = System.Windows.UIElement;
using CanvasWPF = System.Windows.Controls.Canvas;

namespace Sydefen.Editor.UI.Commands
{
    public class CommandUtils
    {
        #region Private Attributes

        /// <summary>
        /// Shared comparer instances reused by every sort below. Increasing order serves moves
        /// toward the back and layer removal; decreasing order serves moves toward the front.
        /// </summary>
        private static CompareZIndexIncreasing _CompareZIndexIncreasing = new CompareZIndexIncreasing();
        private static CompareZIndexDecreasing _CompareZIndexDecreasing = new CompareZIndexDecreasing();
        /// <summary>
        /// Passed as the component argument to every ZIndexService.GetMaxZValueOfLayer call in this
        /// class.
        /// </summary>
        private static PPCID NULL_COMPONENT_ID = new PPCID(0, 0, 0);
        #endregion

        #region Public Functions 

        /// <summary>
        /// Lines up the bottom edges of all given elements with that of the element the bottom
        /// comparer places first. Returns false and adds nothing when fewer than two elements are
        /// given. Otherwise the list is sorted in place and finally emptied. The model facade
        /// argument is not read.
        /// </summary>
        public static bool CreateCommandForAlignBottomMost(IModelFacade mfac, EditorWrapperControlList ControlList, MacroCommand cmdMacro)
        {
            bool RetVal = false;

            if (ControlList.Count > 1)
            {
                RetVal = true;
                ControlList.Sort(new Utils.Sorting.FrameworkElementBottomComparer());

                // Reference bottom edge is the canvas top plus the rendered height, rounded to
                // int.
                int BottomControlPosY = Convert.ToInt32(CanvasWPF.GetTop(ControlList[0]) + ControlList[0].ActualHeight);

                for (int i = 1; i < ControlList.Count; i++)
                {
                    // Offset that puts this element's bottom on the reference line. For example, a
                    // reference bottom of 150 with top 40 and height 30 gives 80, so the new Y is
                    // 120.
                    int PosDelta = Convert.ToInt32(BottomControlPosY - CanvasWPF.GetTop(ControlList[i]) - ControlList[i].ActualHeight);

                    // Tag must hold the component's PPCID; a value of another type makes the cast
                    // throw.
                    PPCID ControlId = (PPCID)ControlList[i].Tag;

                    PropertyChangeCommand cmd = new PropertyChangeCommand(ControlId, "Y", CanvasWPF.GetTop(ControlList[i]) + PosDelta);

                    cmdMacro.Add(cmd);
                }

                // Empties the caller's list once the commands are queued.
                ControlList.Clear();
            }

            return RetVal;
        }

        /// <summary>
        /// Same scheme as the bottom alignment, using right edges (left plus ActualWidth) and the X
        /// property.
        /// </summary>
        public static bool CreateCommandForAlignRightMost(IModelFacade mfac, EditorWrapperControlList ControlList, MacroCommand cmdMacro)
        {
            bool RetVal = false;

            if (ControlList.Count > 1)
            {
                RetVal = true;
                ControlList.Sort(new Utils.Sorting.FrameworkElementRightComparer());

                int RightControlPosX = Convert.ToInt32(CanvasWPF.GetLeft(ControlList[0]) + ControlList[0].ActualWidth);
                
                for (int i = 1; i < ControlList.Count; i++)
                {
                    int PosDelta = Convert.ToInt32(RightControlPosX - CanvasWPF.GetLeft(ControlList[i]) - ControlList[i].ActualWidth);

                    PPCID ControlId = (PPCID)ControlList[i].Tag;

                    PropertyChangeCommand cmd = new PropertyChangeCommand(ControlId, "X", CanvasWPF.GetLeft(ControlList[i]) + PosDelta);

                    cmdMacro.Add(cmd);
                }

                ControlList.Clear();
            }

            return RetVal;
        }
        
        /// <summary>
        /// Respaces elements vertically. The gap between the first two elements after sorting by
        /// top becomes the gap for every pair, changed by StepSize, so negative values shrink it.
        /// The first element stays put. Positions and heights are read from the model facade, and
        /// the GetPropertyValue results are unboxed as int.
        /// </summary>
        public static bool CreateCommandForIncreaseDecreaseVerticalSpacing(IModelFacade mfac, EditorWrapperControlList ControlList, int StepSize, MacroCommand cmdMacro)
        {
            int CurrentDistance = 0;
            PPCID ControlId;
            bool RetVal = false;

            if (ControlList.Count > 1)
            {
                RetVal = true;
                ControlList.Sort(new Utils.Sorting.UIElementTopComparer());

                ControlId = (PPCID)ControlList[0].Tag;
                int X1 = (int)mfac.GetPropertyValue(ControlId, "Y");
                int Width1 = (int)mfac.GetPropertyValue(ControlId, "Height");

                ControlId = (PPCID)ControlList[1].Tag;
                int X2 = (int)mfac.GetPropertyValue(ControlId, "Y");
                // Gap below the first element; for example, Y1 10, Height 20 and Y2 40 give 10.
                CurrentDistance = X2 - (X1 + Width1);

                SydefenComponentViewModel vm1 = mfac.GetViewModel((PPCID)ControlList[0].Tag);
                // Running top position, anchored at the first element's current Y.
                int SomeCumulatedSpacingX = vm1.Y;

                for (int i = 0; i < ControlList.Count - 1; i++)
                {
                    SydefenComponentViewModel vm2 = mfac.GetViewModel((PPCID)ControlList[i].Tag);
                    SydefenComponentViewModel vm3 = mfac.GetViewModel((PPCID)ControlList[i + 1].Tag);

                    // Next element's top is the previous top plus the previous height, the gap and
                    // the step. With the numbers above and StepSize 5, the second element moves to
                    // 45. Heights come from the model, while the running value comes from the
                    // newly computed positions.
                    SomeCumulatedSpacingX = SomeCumulatedSpacingX + vm2.Height + CurrentDistance + StepSize;

                    PropertyChangeCommand cmd = new PropertyChangeCommand(vm3.ID, "Y", SomeCumulatedSpacingX);
                    cmdMacro.Add(cmd);
                }

                ControlList.Clear();
            }

            return RetVal;
        }

        /// <summary>
        /// Spreads the elements so that equal gaps separate them while the first and last, by top
        /// position, stay in place. It needs at least three elements and otherwise returns false
        /// with nothing queued. The list is sorted in place but not emptied.
        /// </summary>
        public static bool CreateCommandForEvenVerticalSpacing(IModelFacade mfac, EditorWrapperControlList ControlList, MacroCommand cmdMacro)
        {
            double totalHeight = 0;
            double clientHeight = 0;
            int Distance = 0;
            bool RetVal = false;

            if (ControlList.Count() >= 3)
            {
                RetVal = true;

                foreach (var cp in ControlList)
                {
                    // Sums the WPF Height of every element before sorting; order does not matter
                    // for the sum.
                    totalHeight += cp.Height;
                }

                ControlList.Sort(new Utils.Sorting.UIElementTopComparer());

                var cpFirst = ControlList[0];
                var cpLast = ControlList[ControlList.Count() - 1];

                var vmFirst = mfac.GetViewModel((PPCID)cpFirst.Tag);
                var vmLast = mfac.GetViewModel((PPCID)cpLast.Tag);

                // Span from the first element's top to the last element's bottom, taken from the
                // view models.
                clientHeight = (vmLast.Y + vmLast.Height) - vmFirst.Y;
                // Free space is split over n-1 gaps and rounded by Convert.ToInt32, which rounds
                // ties to even. For example, a span of 120 with three elements of height 20 gives
                // (120-60)/2 = 30.
                Distance = Convert.ToInt32((clientHeight-totalHeight)/(ControlList.Count()-1));

                var vmFirst2 = mfac.GetViewModel((PPCID)ControlList[0].Tag);
                int CurrentDistance = vmFirst2.Y;

                // Stops before the last element, which keeps its Y. In the example, with the first
                // element at 0, the middle element moves to 0 + 20 + 30 = 50.
                for (int i = 0; i < ControlList.Count() - 2; i++)
                {
                    var vm1 = mfac.GetViewModel((PPCID)ControlList[i].Tag);
                    var vm2 = mfac.GetViewModel((PPCID)ControlList[i + 1].Tag);

                    CurrentDistance = CurrentDistance + vm1.Height + Distance;

                    PropertyChangeCommand cmd = new PropertyChangeCommand(vm2.ID, "Y", CurrentDistance);
                    cmdMacro.Add(cmd);
                }
            }

            return RetVal;
        }

        /// <summary>
        /// Horizontal counterpart of the even vertical spacing, using left positions, widths and
        /// the X property.
        /// </summary>
        public static bool CreateCommandForEvenHorizontalSpacing(IModelFacade mfac, EditorWrapperControlList ControlList, MacroCommand cmdMacro)
        {
            double totalWidth = 0;
            double clientWidth = 0;
            int Distance = 0;
            bool RetVal = false;

            if (ControlList.Count() >= 3)
            {
                RetVal = true;

                foreach (var cp in ControlList)
                {
                    totalWidth += cp.Width;
                }

                ControlList.Sort(new Utils.Sorting.UIElementLeftComparer());

                var cpFirst = ControlList[0];
                var cpLast = ControlList[ControlList.Count() - 1];

                var vmFirst = mfac.GetViewModel((PPCID)cpFirst.Tag);
                var vmLast = mfac.GetViewModel((PPCID)cpLast.Tag);

                clientWidth = (vmLast.X + vmLast.Width) - vmFirst.X;
                Distance = Convert.ToInt32((clientWidth - totalWidth) / (ControlList.Count() - 1));

                var vmFirst2 = mfac.GetViewModel((PPCID)ControlList[0].Tag);
                int CurrentDistance = vmFirst2.X;

                for (int i = 0; i < ControlList.Count() - 2; i++)
                {
                    var vm1 = mfac.GetViewModel((PPCID)ControlList[i].Tag);
                    var vm2 = mfac.GetViewModel((PPCID)ControlList[i + 1].Tag);

                    CurrentDistance = CurrentDistance + vm1.Width + Distance;

                    PropertyChangeCommand cmd = new PropertyChangeCommand(vm2.ID, "X", CurrentDistance);
                    cmdMacro.Add(cmd);
                }
            }

            return RetVal;
        }

        /// <summary>
        /// Horizontal counterpart of the vertical spacing step, using X and Width. After sorting,
        /// the list is left filled rather than emptied.
        /// </summary>
        public static bool CreateCommandForIncreaseDecreaseHorizontalSpacing(IModelFacade mfac, EditorWrapperControlList ControlList, int StepSize, MacroCommand cmdMacro)
        {
            int CurrentDistance = 0;
            PPCID ControlId;
            bool RetVal = false;

            if (ControlList.Count > 1)
            {
                RetVal = true;
                ControlList.Sort(new Utils.Sorting.UIElementLeftComparer());

                ControlId = (PPCID)ControlList[0].Tag;
                int X1 = (int)mfac.GetPropertyValue(ControlId,
                    "X");
                int Width1 = (int)mfac.GetPropertyValue(ControlId,
                    "Width");

                ControlId = (PPCID)ControlList[1].Tag;
                int X2 = (int)mfac.GetPropertyValue(ControlId,
                    "X");
                CurrentDistance = X2 - (X1 + Width1);

                SydefenComponentViewModel vm1 = mfac.GetViewModel((PPCID)ControlList[0].Tag);
                int SomeCumulatedSpacingX = vm1.X;

                for (int i = 0; i < ControlList.Count - 1; i++)
                {
                    SydefenComponentViewModel vm2 = mfac.GetViewModel((PPCID)ControlList[i].Tag);
                    SydefenComponentViewModel vm3 = mfac.GetViewModel((PPCID)ControlList[i + 1].Tag);


                    SomeCumulatedSpacingX = SomeCumulatedSpacingX + vm2.Width + CurrentDistance + StepSize;

                    PropertyChangeCommand cmd = new PropertyChangeCommand(vm3.ID, "X", SomeCumulatedSpacingX);
                    cmdMacro.Add(cmd);
                }
            }

            return RetVal;
        }


        /// <summary>
        /// Sends the selected components to the back of their sibling group (same page, layer and
        /// parent). Components outside the active page and layer are ignored, and nothing is queued
        /// when any remaining one already has the lowest Z. Components are handled from lowest Z
        /// upwards.
        /// </summary>
        public static void SetComponentsToBack(IModelFacade mfac, PPCIDList ComponentIDs, PPCID ActivePageID, byte ActiveLayer, MacroCommand cmdMacro)
        {
            bool CheckResult = false;

            PPCIDList CheckedComponentsToBack = RemoveComponentsWhichAreNotLocatedOnTheActicePageAndActiveLayer(mfac, ComponentIDs, ActivePageID, ActiveLayer);
            CheckResult = CheckIfOneOfTheComponentsIsABoarderOne(mfac, CheckedComponentsToBack, false);

            if(!CheckResult)
            {
            // With increasing Z order, the component already nearest the back is processed first.
            SydefenComponentViewModelList SortedComponentsToBack = SortComponents(mfac, CheckedComponentsToBack, _CompareZIndexIncreasing);

            foreach (var ecvm in SortedComponentsToBack)
            {
                // Siblings share the page, layer and parent of the moved component. Each one below
                // it is raised by one so that the bottom slot is freed.
                SydefenComponentViewModelList Components = mfac.GetViewModels(ecvm.ID.ToPageID(), vm => vm.LayerID == ecvm.LayerID && vm.Parent == ecvm.Parent);
                foreach (var cp in Components)
                {
                    if (cp != ecvm)
                    {
                        if (cp.Z < ecvm.Z)
                        {
                            PropertyChangeCommand cmdMove = new PropertyChangeCommand(cp.ID, "Z", cp.Z + 1);
                            cmdMacro.Add(cmdMove);
                        }
                    }
                }

                // Lower Z border: LayerID * 10000 for components placed directly on a page (layer
                // 2 gives 20000) and 0 for nested components.
                int TargetPos = (byte)ecvm.LayerID;
               
                if (ecvm.Parent.IsPage())
                {
                    TargetPos *= 10000;
                }
                else
                {
                    TargetPos = 0;
                }

                PropertyChangeCommand cmd = new PropertyChangeCommand(ecvm.ID, "Z", TargetPos);
                cmdMacro.Add(cmd);
            }
        }
       }

        /// <summary>
        /// Brings the selected components to the front of their sibling group. Filtering and the
        /// border check match the send-to-back path, but components are handled from highest Z
        /// downwards.
        /// </summary>
        public static void SetComponentsToFront(IModelFacade mfac, PPCIDList ComponentIDs, PPCID ActivePageID, byte ActiveLayer, MacroCommand cmdMacro)
        {
            bool CheckResult = false;

            PPCIDList CheckedComponentsToFront = RemoveComponentsWhichAreNotLocatedOnTheActicePageAndActiveLayer(mfac, ComponentIDs, ActivePageID, ActiveLayer);
            CheckResult = CheckIfOneOfTheComponentsIsABoarderOne(mfac, CheckedComponentsToFront, true);

            if(!CheckResult)
            {
            SydefenComponentViewModelList SortedComponentsToFront = SortComponents(mfac, CheckedComponentsToFront, _CompareZIndexDecreasing);

            foreach (var ecvm in SortedComponentsToFront)
            {
                SydefenComponentViewModelList Components =mfac.GetViewModels(ecvm.ID.ToPageID(), vm => vm.LayerID == ecvm.LayerID && vm.Parent == ecvm.Parent);

                // Top of the sibling range as reported by ZIndexService, fetched before any
                // command for this component is queued.
                int MaxZValueOfLayer = ZIndexService.GetMaxZValueOfLayer(mfac, ecvm.ID.ToPageID(), ecvm.Parent, NULL_COMPONENT_ID, ecvm.LayerID);

                foreach (var cp in Components)
                {
                    // The strict comparison also skips the component itself. Every sibling above
                    // it drops by one.
                    if (cp.Z > ecvm.Z)
                    {
                        PropertyChangeCommand cmdMove = new PropertyChangeCommand(cp.ID, "Z", cp.Z - 1);
                        cmdMacro.Add(cmdMove);
                    }
                }

                PropertyChangeCommand cmdFront = new PropertyChangeCommand(ecvm.ID, "Z", MaxZValueOfLayer);
                cmdMacro.Add(cmdFront);
            }
        }
        }

        /// <summary>
        /// Looks up the view model for each ID and returns them in a new list ordered by the given
        /// comparer. The ID list itself is left unchanged.
        /// </summary>
        public static SydefenComponentViewModelList SortComponents(IModelFacade mfac, PPCIDList ComponentIDs, System.Collections.Generic.IComparer<SydefenComponentViewModel> CompareObject)
        {
            SydefenComponentViewModelList ControlList = new SydefenComponentViewModelList();

            foreach (var id in ComponentIDs)
            {
                ControlList.Add(mfac.GetViewModel(id));
            }

            ControlList.Sort(CompareObject);

            return ControlList;
        }

        /// <summary>
        /// Returns true when at least one component already sits at a border of its sibling group.
        /// With CheckUpperBoarder set, the border is the maximum Z from ZIndexService; otherwise it
        /// is the lower border (LayerID * 10000 on a page, 0 when nested). Every component is
        /// checked, and an empty list yields false.
        /// </summary>
        private static bool CheckIfOneOfTheComponentsIsABoarderOne(IModelFacade mfac, PPCIDList ComponentIDs, bool CheckUpperBoarder)
        {
            bool RetVal = false;
            int MaxZValueOfLayer = 0;

            foreach (var ciItem in ComponentIDs)
            {
                SydefenComponentViewModel ComponentInsert = mfac.GetViewModel(ciItem);

                SydefenComponentViewModelList Components = mfac.GetViewModels(ciItem.ToPageID(), vm => vm.LayerID == ComponentInsert.LayerID && vm.Parent == ComponentInsert.Parent);
                MaxZValueOfLayer = ZIndexService.GetMaxZValueOfLayer(mfac, ciItem.ToPageID(), ComponentInsert.Parent, NULL_COMPONENT_ID, ComponentInsert.LayerID);
                // Holds the lower Z border, derived the same way as in the send-to-back path.
                int PageId = ComponentInsert.LayerID;
                if (ComponentInsert.Parent.IsPage())
                {
                    PageId *= 10000;
                }
                else
                {
                    PageId = 0;
                }

                if (CheckUpperBoarder)
                {
                    if (MaxZValueOfLayer == ComponentInsert.Z)
                    {
                        RetVal = true;
                    }
                }
                else
                {
                    if (PageId == ComponentInsert.Z)
                    {
                        RetVal = true;
                    }
                }


            }

            return RetVal;
        }

        /// <summary>
        /// Keeps, in their original order, only the IDs whose page ID equals ActivePageID and whose
        /// view model's LayerID equals ActiveLayer. View models are fetched only for IDs on the
        /// active page.
        /// </summary>
        private static PPCIDList RemoveComponentsWhichAreNotLocatedOnTheActicePageAndActiveLayer(IModelFacade mfac, PPCIDList ComponentIDs, PPCID ActivePageID, byte ActiveLayer)
        {
            PPCIDList ListOfCheckedComponents = new PPCIDList();

            foreach (var id in ComponentIDs)
            {
                if (ActivePageID == id.ToPageID())
                {
                    SydefenComponentViewModel vm1 = mfac.GetViewModel(id);

                    if (ActiveLayer == vm1.LayerID)
                    {
                        ListOfCheckedComponents.Add(id);
                    }
                }
            }

            return ListOfCheckedComponents;
        }

        /// <summary>
        /// Moves each selected component one Z step back by swapping it with the unselected sibling
        /// directly below it. A component with no such neighbour, including one whose lower
        /// neighbour is also selected, gets no command. Filtering and the border check match
        /// SetComponentsToBack.
        /// </summary>
        public static void SetComponentsOneToBack(IModelFacade mfac, PPCIDList ComponentIDs, PPCID ActivePageID, byte ActiveLayer, MacroCommand cmdMacro)
        {
            bool result = false;
            bool MemResult = false;

            PPCIDList CheckedComponentsToBack = RemoveComponentsWhichAreNotLocatedOnTheActicePageAndActiveLayer(mfac, ComponentIDs, ActivePageID, ActiveLayer);
            result = CheckIfOneOfTheComponentsIsABoarderOne(mfac, CheckedComponentsToBack, false);

            if (!result)
            {
                SydefenComponentViewModelList SortedComponentsToBack = SortComponents(mfac, CheckedComponentsToBack, _CompareZIndexIncreasing);

                foreach (var ecvm in SortedComponentsToBack)
                {
                    MemResult = false;
                    SydefenComponentViewModelList Components = mfac.GetViewModels(ecvm.ID.ToPageID(), vm => vm.LayerID == ecvm.LayerID && vm.Parent == ecvm.Parent);
                    foreach (var cp in Components)
                    {
                        if (CheckedComponentsToBack.Contains(cp.ID) != true)
                        {
                            // Example: for a component at 20005 and an unselected sibling at
                            // 20004, the sibling goes to 20005 and the component to 20004.
                            if (cp.Z == ecvm.Z - 1)
                            {
                                PropertyChangeCommand cmdMove = new PropertyChangeCommand(cp.ID, "Z", cp.Z + 1);
                                cmdMacro.Add(cmdMove);
                                MemResult = true;
                            }
                        }
                    }

                    // The component moves only when a neighbour was raised into its old slot.
                    if (MemResult == true)
                    {
                        int LowerBoarder = (byte)ecvm.LayerID;

                        if (ecvm.Parent.IsPage())
                        {
                            LowerBoarder *= 10000;
                        }
                        else { LowerBoarder = 0; }

                        // Clamps the new value to the lower border. When the border equals Z - 1,
                        // both branches give the same value.
                        if (LowerBoarder >= ecvm.Z - 1)
                        {
                            PropertyChangeCommand cmd = new PropertyChangeCommand(ecvm.ID, "Z", LowerBoarder);
                            cmdMacro.Add(cmd);
                        }
                        else
                        {
                            PropertyChangeCommand cmd = new PropertyChangeCommand(ecvm.ID, "Z", ecvm.Z - 1);
                            cmdMacro.Add(cmd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the one-step-back move: each selected component swaps with the unselected
        /// sibling directly above it, and the result is clamped to the maximum Z from
        /// ZIndexService.
        /// </summary>
        public static void SetComponentsOneToFront(IModelFacade mfac, PPCIDList ComponentIDs, PPCID ActivePageID, byte ActiveLayer, MacroCommand cmdMacro)
        {
            bool result = false;
            bool MemResult = false;

            PPCIDList CheckedComponentsToFront = RemoveComponentsWhichAreNotLocatedOnTheActicePageAndActiveLayer(mfac, ComponentIDs, ActivePageID, ActiveLayer);
            result = CheckIfOneOfTheComponentsIsABoarderOne(mfac, CheckedComponentsToFront, true);

            if (!result)
            {
                SydefenComponentViewModelList SortedComponentsToFront = SortComponents(mfac, CheckedComponentsToFront, _CompareZIndexDecreasing);

                foreach (var ecvm in SortedComponentsToFront)
                {
                    MemResult = false;
                    SydefenComponentViewModelList Components = mfac.GetViewModels(ecvm.ID.ToPageID(), vm => vm.LayerID == ecvm.LayerID && vm.Parent == ecvm.Parent);

                    int UpperBoarder = ZIndexService.GetMaxZValueOfLayer(mfac, ecvm.ID.ToPageID(), ecvm.Parent, NULL_COMPONENT_ID, ecvm.LayerID);

                    foreach (var cp in Components)
                    {
                        if (CheckedComponentsToFront.Contains(cp.ID) != true)
                        {
                            if (cp.Z == ecvm.Z + 1)
                            {
                                PropertyChangeCommand cmdMove = new PropertyChangeCommand(cp.ID, "Z", cp.Z - 1);
                                cmdMacro.Add(cmdMove);
                                MemResult = true;
                            }
                        }
                    }

                    if (MemResult == true)
                    {
                        // Clamps at the top of the sibling range. For example, a maximum of 20009
                        // and a current Z of 20008 give 20009 in either branch.
                        if (UpperBoarder <= ecvm.Z + 1)
                        {
                            PropertyChangeCommand cmd = new PropertyChangeCommand(ecvm.ID, "Z", UpperBoarder);
                            cmdMacro.Add(cmd);
                        }
                        else
                        {
                            PropertyChangeCommand cmd = new PropertyChangeCommand(ecvm.ID, "Z", ecvm.Z + 1);
                            cmdMacro.Add(cmd);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Before a layer is removed, this moves the removed layer's components into the layer
        /// below. It also shifts every component on a higher layer down by one layer.
        /// </summary>
        public static void CreateCommandForUpdateZIndexAfterRemoveLayer(IModelFacade mfac, byte DeletedLayerID, PPCID PageID, MacroCommand cmdmacro)
        {
            #region Frontend Zindex correction

            int ZrFrontend = 0;

            // Page view model whose ViewModels collection is walked below to renumber the higher
            // layers.
            SydefenPageViewModel vmPage = mfac.GetExistingPageViewModel(PageID);
            
            // Get all components of the deleted layer
            SydefenComponentViewModelList ComponentVMs = mfac.GetViewModels(PageID, ecvm => ecvm.LayerID == DeletedLayerID);

            if (ComponentVMs.Count > 0)
            {
                ComponentVMs.Sort(_CompareZIndexIncreasing);

                // New page-level Z values continue above the highest Z of the layer below, queried
                // with the page as the parent.
                ZrFrontend = ZIndexService.GetMaxZValueOfLayer(mfac, PageID, PageID, NULL_COMPONENT_ID, (byte)(DeletedLayerID - 1));

                // Ascending order keeps the components' relative order. For example, a layer-below
                // maximum of 10007 and deleted-layer Z values 20000 and 20003 become 10008 and
                // 10009.
                for (int i = 0; i < ComponentVMs.Count; ++i)
                {
                    if (ComponentVMs[i].Parent.IsPage())
                    {
                        PropertyChangeCommand cmd = new PropertyChangeCommand(ComponentVMs[i].ID, "Z", ++ZrFrontend);
                        cmdmacro.Add(cmd);
                    }

                    // Every component of the removed layer, nested or not, drops one layer.
                    PropertyChangeCommand cmd1 = new PropertyChangeCommand(ComponentVMs[i].ID, "LayerID", ComponentVMs[i].LayerID - 1);
                    cmdmacro.Add(cmd1);

                }
            }

            // Check all components of the pages - > Layer - 1
            foreach (SydefenComponentViewModel ecvm in vmPage.ViewModels.Values)
            {
                // Components of the removed layer do not match here because their LayerID equals
                // DeletedLayerID; they were handled above.
                if (ecvm.LayerID > DeletedLayerID)
                {
                    // Only components placed directly on the page are renumbered. Nested components
                    // keep their relative Z and only change layer.
                    if (PageID == ecvm.Parent)
                    {
                        // Subtracting 10000 moves the Z into the band of the next lower layer,
                        // matching the LayerID * 10000 lower border.
                        PropertyChangeCommand cmd = new PropertyChangeCommand(ecvm.ID, "Z", ecvm.Z - 10000);
                        cmdmacro.Add(cmd);
                    }

                    PropertyChangeCommand cmd1 = new PropertyChangeCommand(ecvm.ID, "LayerID", ecvm.LayerID - 1);
                    cmdmacro.Add(cmd1);
                }
            }

            #endregion
        }

        #endregion
    }
}
