/*
 * Declares the delegate types for creating, selecting, resizing, rotating, moving and deleting
 * components, for drag and drop and rubber-band selection, and for a bool check when a page
 * closes. It also declares IPagesManager, which only takes the UI facade through a write-only
 * property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.Pages
{
   public delegate void NotifyComponentCreateDelegate( PPCID ComponentID, IComponentTypeInfo ctp );
   
   public delegate void NotifyComponentSelectedDelegate( PPCID ComponentID );

   public delegate void NotifyComponentsSelectedDelagate( PPCIDList compids );   
   
   /// <summary>
   /// Carries the affected component ids, one point for the position change and one for the height
   /// and width change.
   /// </summary>
   public delegate void NotifyComponentResizeDelegate( PPCIDList compids, Point ptPositionChanged, Point ptHeightWidthChanged );
   
   /// <summary>
   /// Carries both the old and the new angle, so a handler gets the rotation difference as well as
   /// the end state.
   /// </summary>
   public delegate void NotifyComponentRotateDelegate( PPCIDList compids, double OldAngle, double NewAngle );
   
   public delegate void NotifyCreateNetDragAndDropDelegate( NetSPPacket np);
   
   public delegate void NotifyComponentCreateDragAndDropDelegate( Int32 x, Int32 y, PPCID ParentID, IComponentTypeInfo ctp );
   
   public delegate void NotifyRubberbandSelectionFinishedDelegate( PPCIDList compids );
   
   public delegate void NotifyMoveComponentDelegate( PPCIDList compids, Point  pt );
   
   public delegate void NotifyDeleteSelectedComponentsDelegate();
   
   public delegate bool ClosingFormDelegate( PPCID PageID );

   public interface IPagesManager
   {
      IUIFacade UIFacade { set; }
   }
}
