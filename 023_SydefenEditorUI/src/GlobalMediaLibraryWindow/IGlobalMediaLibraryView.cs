/*
 * Declares the global media library view, whose own members are only Clear and a
 * BeginUpdate/EndUpdate pair.
 */
using System;
using Sydefen.Editor.Definitions;

namespace Sydefen.Editor.UI.GlobalMediaLibraryWindow
{
   public interface IGlobalMediaLibraryView : IUserControlView, IDisposable
   {
      void Clear();

      void BeginUpdate();
      
      void EndUpdate();
   }
}
