/*
 * Two-value enumeration whose members Pair and Link are pinned to 0 and 1 regardless of
 * declaration order.
 */
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.UI;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.PowerShade
{
    public enum Task
    {
        Pair = 0,
        Link = 1,
    }
}
