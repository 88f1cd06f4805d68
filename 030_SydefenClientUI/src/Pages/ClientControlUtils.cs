using System.Windows.Controls;
using Sydefen.Client.Controls.WPF;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Definitions.IDs;

namespace Sydefen.Client.UI.Pages
{
    /// <summary>
    /// Hilfsfunktionen zur Verwaltung der Controls in der Pagehierarchie
    /// </summary>
    public class ClientControlUtils
    {
        /// <summary>
        /// Sucht ein gegebenes Control namens id in der übergebenen Control Collection
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ControlCollection"></param>
        /// <returns></returns>
        public static bool FindComponent(PPCID id, UIElementCollection ControlCollection)
        {
            bool bRet = false;
            // The loop casts every child to EditorWrapperControl, so a collection holding any
            // other element type throws InvalidCastException.
            foreach (EditorWrapperControl control in ControlCollection)
            {
                // Tag must hold a PPCID; a null or differently typed Tag makes this cast throw.
                if (id == (PPCID)control.Tag)
                {
                    bRet = true;
                    break;
                }

                // Containers are searched recursively, so a match at any nesting depth returns
                // true; an empty collection returns false.
                if (control.Content is SydefenContainerControl)
                {
                    SydefenContainerControl ectrl = control.Content as SydefenContainerControl;
                    if(ectrl != null && FindComponent(id, ectrl.GetChilds()))
                    {
                        bRet = true;
                        break;
                    }
                }
            }

            return bRet;
        }
    }
}
