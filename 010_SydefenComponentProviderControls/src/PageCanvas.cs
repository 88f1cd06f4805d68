namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
   using System;
   using System.Windows.Controls;

   /// <summary>
   /// Canvas holding the components of one part (master or user) of a page.
   /// </summary>
   public class PageCanvas : Canvas
   {
      /// <summary>
      /// Dispose object and clear all children.
      /// </summary>
      public void Dispose()
      {
         // Clearing Children removes the controls without disposing them.
         Tag = null;
         if(Children != null)
         {
            Children.Clear();
         }
         Resources = null;
      }

      /// <summary>
      /// Add specified component to the canvas.
      /// </summary>
      public void AddControl(Control ctrl)
      {
         Children.Add(ctrl);
      }

      /// <summary>
      /// Remove specified component from the canvas, do not dispose.
      /// </summary>
      public void RemoveControl(Control ctrl)
      {
         Children.Remove(ctrl);
      }

      /// <summary>
      /// Dispose specified component if possible and remove it from the canvas.
      /// </summary>
      public void RemoveAndDisposeControl(Control ctrl)
      {
         // Controls that do not implement IDisposable are only removed.
         IDisposable disposable = ctrl as IDisposable;
         if(disposable != null)
         {
            disposable.Dispose();
         }
         Children.Remove(ctrl);
         ctrl = null;
      }

      /// <summary>
      /// Get this page canvas.
      /// </summary>
      public PageCanvas GetPageCanvas()
      {
         return this;
      }
   }
}
