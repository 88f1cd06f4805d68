/*
 * A popup-container editor whose static constructor registers its repository item type once,
 * before the first instance is created. Its Properties exposes the base settings as an
 * OcppExtendedRepositoryItem. Dispose releases the components container if one exists.
 */
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace Sydefen.Editors.OCPP.ExtendedControlEditor
{
   public class OcppExtendedEditor : PopupContainerEdit
   {
      private IContainer components = null;

      static OcppExtendedEditor()
      {
         OcppExtendedRepositoryItem.RegisterCustomEdit();
      }

      public OcppExtendedEditor()
      {
      }

      public override string EditorTypeName => "NestedListControlRepositoryItem";

      /// <summary>
      /// The as cast yields null when the base settings object is of another type.
      /// </summary>
      public new OcppExtendedRepositoryItem Properties => base.Properties as OcppExtendedRepositoryItem;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         components = new Container();
      }
   }
}
