/*
 * Defines a popup-container color editor that accepts ColorInfo edit values. The first use of
 * either class runs a static constructor that registers, under "SydefenColorEdit", the editor, the
 * repository item, the nested view info and a painter. The view info takes the color from a
 * ColorInfo value and falls back to the base handling for any other value. The painter fills the
 * mask box with that color and outlines it.
 */
using System.ComponentModel;
using System.Drawing;

using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using Sydefen.Definitions.Colors;

namespace Sydefen.Editors.Colors
{
    public class SydefenColorEdit : PopupContainerEdit
    {
        public SydefenColorEdit() : base() 
        {
        }

        static SydefenColorEdit()
        {
            // The repository item's static constructor makes the same call, so registration
            // happens whichever class is used first.
            RepositoryItemSydefenColorEdit.RegisterSydefenColorEdit();
        }
                
        public override string EditorTypeName
        {
            get { return "SydefenColorEdit"; }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemSydefenColorEdit Properties
        {
            // Returns null if the underlying properties object is of another repository item type.
            get { return base.Properties as RepositoryItemSydefenColorEdit; }
        }

        public class SydefenColorEditViewInfo : ColorEditViewInfo
        {                        
            public SydefenColorEditViewInfo(RepositoryItem item) : base(item)
            { 
            }
            
            protected override void OnEditValueChanged()
            {
                // When the value is a ColorInfo, the color is stored directly and the base handler
                // is skipped.
                ColorInfo ci = EditValue as ColorInfo;
            
                if (ci != null)
                    fColor = ci.Color;
                else
                    base.OnEditValueChanged();
            }
        }

        public class SydefenColorEditPainter : ColorEditPainter
        {
            public SydefenColorEditPainter() : base()
            {
            }
            
            protected override void DrawColorBox(ControlGraphicsInfoArgs info)
            {
                ColorEditViewInfo colorEditInfo = info.ViewInfo as ColorEditViewInfo;
                
                // Nothing is drawn when the color box has no area.
                if (colorEditInfo.ColorBoxRect.IsEmpty) return;
                
                // The color fills MaskBoxRect, the text area, rather than ColorBoxRect, which is
                // only tested for emptiness.
                info.Paint.FillRectangle(info.Graphics, info.Cache.GetSolidBrush(colorEditInfo.Color), colorEditInfo.MaskBoxRect);
                
                // The outline uses the WindowText system color as resolved by the view info.
                info.Paint.DrawRectangle(info.Graphics, info.Cache.GetPen(colorEditInfo.GetSystemColor(SystemColors.WindowText)), colorEditInfo.MaskBoxRect);
            }
        }
    }
    
    /// <summary>
    /// The attribute names the static method that performs the registration.
    /// </summary>
    [UserRepositoryItem("RegisterSydefenColorEdit")]
    public class RepositoryItemSydefenColorEdit : RepositoryItemPopupContainerEdit
    {
        public const string SydefenColorEditName = "SydefenColorEdit";
        
        public RepositoryItemSydefenColorEdit() : base()
        {
        }

        static RepositoryItemSydefenColorEdit()
        {
            RegisterSydefenColorEdit();
        }
                
        public override string EditorTypeName
        {
            // Must match the name passed to the registry and the name returned by
            // SydefenColorEdit.EditorTypeName.
            get { return SydefenColorEditName; }
        }
        
        public static void RegisterSydefenColorEdit()
        {
            // The registration names SydefenColorEditViewInfo, so the ColorInfo handling in the
            // nested view-info class is used by editors created through this entry.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(
                    SydefenColorEditName, 
                    typeof(SydefenColorEdit), 
                    typeof(RepositoryItemSydefenColorEdit), 
                    typeof(SydefenColorEdit.SydefenColorEditViewInfo),
                    new SydefenColorEdit.SydefenColorEditPainter(), 
                    true)
            );
        }        
    }
}
