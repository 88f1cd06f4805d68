/*
 * Defines an enum-based property editor for circular gauge styles that holds four fixed style
 * label strings, STYLE 1 through STYLE 4.
 */
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using Sydefen.Definitions;

namespace Sydefen.Editors.CircularGauge
{
    public class CircularGaugeStylePropertyEditor : EditorDescriptorEnum
    {
        private static string STYLE_1 = "STYLE 1";
        private static string STYLE_2 = "STYLE 2";
        private static string STYLE_3 = "STYLE 3";
        private static string STYLE_4 = "STYLE 4";

    }
}
