/*
 * Holds a nested list's node structure and a lock flag as properties of a visible component. At
 * setup, the structure defaults to a single root node and the component is hidden. Later changes
 * arrive through TriggerValue, which routes the "Structure" and "Locked" names to their own
 * handlers.
 */
using System;
using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Definitions.NestedList;
using Sydefen.GraphicModel.WpfControls.Labels;

namespace Sydefen.ComponentProvider.ViewModelVisible.NestedList
{
    public class NestedListViewModel : SydefenVisibleComponentViewModel
    {


        public NestedListDefinitionList Structure
        {
            get { return (NestedListDefinitionList)GetValue("Structure"); }
            set { SetValue("Structure", value); }
        }

        public bool Locked
        {
            get { return (bool)GetValue("Locked"); }
            set { SetValue("Locked", value); }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The default structure contains only a root node, with -1 as both its parent and its
            // sort order; its display name is taken from the component Name as it stands when this
            // method runs.
            AddProperty("Structure", typeof(NestedListDefinitionList), 512, new NestedListDefinitionList
            {
                new NestedListRootNode
                {
                    DisplayName = Name,
                    Id = 1,
                    SortOrder = -1,
                    ParentId = -1,
                    User = "Guest",
                    Name = "root",
                }
            });
            AddProperty("Locked", typeof(bool), 512, false);
            // The component starts hidden until something sets Visible again.
            SetValue("Visible", false);
        }

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // For "Structure" and "Locked" the base result is replaced by the specific handler's
            // result; for other names the base result is returned.
            Boolean MyRetVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (sInternalPropertyName == "Structure")
            {
                MyRetVal = TriggerStructure(Value);
            }

            if (sInternalPropertyName == "Locked")
            {
                MyRetVal = TriggerLocked(Value, ref ErrorMessage);
            }
            return MyRetVal;
        }

        /// <summary>
        /// Unboxing a non-bool value, or null, throws; the exception message is then handed back
        /// through errMsg and false is returned.
        /// </summary>
        private bool TriggerLocked(object value, ref string errMsg)
        {
            bool retVal = true;
            try
            {
                Locked = (bool)value;
            }
            catch (Exception e1)
            {
                errMsg = e1.Message;
                retVal = false;
                SimpleTrace.DebugError(e1.ToString());
            }

            return retVal;
        }

        private bool TriggerStructure(object Value)
        {
            bool retVal = true;


            try
            {
                // The as cast never throws on a wrong type; a value of any other type stores null
                // as the structure and still returns true.
                Structure = Value as NestedListDefinitionList;
                    
                    
            }
            catch (Exception e1)
            {
                SimpleTrace.Error(e1.ToString());
                retVal = false;
            }

            return retVal;
        }



    }
}
