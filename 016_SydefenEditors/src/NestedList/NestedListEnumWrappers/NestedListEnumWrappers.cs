/*
 * Wraps integer control-type and node-type codes in objects whose ToString returns localized text
 * from EnumLocalization, so a list or editor that shows objects by their ToString displays a
 * readable name while the code stays in the property. No validation happens on construction, and
 * any code is accepted and stored as given.
 */
using Sydefen.Resources;

namespace Sydefen.Editors.NestedList.NestedListEnumWrappers
{
    public class NestedListControlTypeEnumWrapper
    {
        public int ControlType
        {
            get; set;
        }
        public NestedListControlTypeEnumWrapper(int controlType)
        {
            ControlType = controlType;
        }
        /// <summary>
        /// Maps each code from 0 to 10 to its own localized name. For example, 1 gives the dimmer
        /// text and 4 gives the action text. Code 10 and every code outside that range, such as -1
        /// or 11, fall back to the "none" text.
        /// </summary>
        public override string ToString()
        {
            switch (ControlType)
            {
                case 0: return EnumLocalization.NESTEDLIST_CONTROLTYPE_SWITCHBUTTON;
                case 1: return EnumLocalization.NESTEDLIST_CONTROLTYPE_DIMMER;
                case 2: return EnumLocalization.NESTEDLIST_CONTROLTYPE_JALOUSIE;
                case 3: return EnumLocalization.NESTEDLIST_CONTROLTYPE_RTRCONTROL;
                case 4: return EnumLocalization.NESTEDLIST_CONTROLTYPE_ACTION;
                case 5: return EnumLocalization.NESTEDLIST_CONTROLTYPE_CAMERA;
                case 6: return EnumLocalization.NESTEDLIST_CONTROLTYPE_COLORSHOW;
                case 7: return EnumLocalization.NESTEDLIST_CONTROLTYPE_SWITCHTEXT;
                case 8: return EnumLocalization.NESTEDLIST_CONTROLTYPE_DOORPHONE;
                case 9: return EnumLocalization.NESTEDLIST_CONTROLTYPE_SIMPLECALENDAR;
                case 10: return EnumLocalization.NESTEDLIST_CONTROLTYPE_NONE;
                default: return EnumLocalization.NESTEDLIST_CONTROLTYPE_NONE;
            }
        }
    }

    public class NestedListNodeTypeEnumWrapper
    {
        public int NodeType
        {
            get; set;
        }
        public NestedListNodeTypeEnumWrapper(int nodeType)
        {
            NodeType = nodeType;
        }
        /// <summary>
        /// Codes 0, 1 and 2 give the root, node and control texts. Any other value, for example 7,
        /// is shown with the same text as 1, the node text.
        /// </summary>
        public override string ToString()
        {
            switch (NodeType)
            {
                case 0: return EnumLocalization.NESTEDLIST_NODETYPE_ROOT;
                case 1: return EnumLocalization.NESTEDLIST_NODETYPE_NODE;
                case 2: return EnumLocalization.NESTEDLIST_NODETYPE_CONTROL;

                default: return EnumLocalization.NESTEDLIST_NODETYPE_NODE;
            }
        }
    }
}
