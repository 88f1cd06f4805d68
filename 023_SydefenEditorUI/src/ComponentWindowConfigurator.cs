/*
 * Fills a DevExpress NavBarControl with component types from an editor items provider. Configure
 * clears the bar and rebuilds it inside BeginUpdate/EndUpdate, and CreateGroupsAndItems walks the
 * provider's type list once. It opens a new group whenever the group ID differs from the previous
 * item's. Groups are never merged, so the list has to arrive ordered by group: IDs 1,1,2,1 produce
 * three groups, and the last of them is again named after group 1.
 */
using System.Collections.Generic;


using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Editor.Definitions.EditorItemProvider;
using Sydefen.Editor.Definitions;

using System.Windows.Forms;

using DevExpress.XtraNavBar;



namespace Sydefen.Editor.UI
{
    public class ComponentWindowConfigurator : IEditorItemsControlConfigurator
    {

        public ComponentWindowConfigurator()
        {
            
        }


        #region IEditorItemsControlConfigurator Members

        public void Configure(Control ctrl, IEditorItemsProvider eip)
        {
            // A null control or any control that is not a NavBarControl is ignored without error.
            if((ctrl!=null) && (ctrl is NavBarControl))
            {
                NavBarControl navbarcontrol = (NavBarControl)ctrl;
                navbarcontrol.BeginUpdate();
                // Clearing first makes repeated calls rebuild the bar instead of adding duplicate
                // groups.
                navbarcontrol.Groups.Clear();

                CreateGroupsAndItems(navbarcontrol, eip);

                navbarcontrol.EndUpdate();
            }
        }

        public void CreateGroupsAndItems(NavBarControl navbarctrl, IEditorItemsProvider eip)
        {
            System.Collections.IEnumerator ItemList = eip.GetComponentTypeList();
            NavBarGroup GroupObject = null;
            // Starting from the undefined group ID forces a header for the first item. A header
            // is also created whenever no group exists yet.
            byte currentGroupID = eip.GetUndefinedGroupIdentifier();
			while (ItemList.MoveNext())
			{
				IComponentTypeInfo actListItem = (IComponentTypeInfo)ItemList.Current;

                // create tab header
                if (GroupObject == null || currentGroupID != actListItem.GroupID)
                {
                    // The group caption is the Name of the provider's group for this item's ID.
                    GroupObject = new NavBarGroup(eip.GetGroup(actListItem.GroupID).Name);
                    navbarctrl.Groups.Add(GroupObject);
                    currentGroupID = actListItem.GroupID;
                }

                // create components
                NavBarItem navbaritem = this.CreateGroupItem(actListItem.ComponentTypeVisibleName, actListItem);
                GroupObject.ItemLinks.Add(navbaritem);
                
			}
        }


        /// <summary>
        /// The type info is kept in Tag, so each item carries its component type along with its
        /// visible name.
        /// </summary>
        private NavBarItem CreateGroupItem(string sName, IComponentTypeInfo ctp)
        {
            NavBarItem tvi;
            tvi= new NavBarItem(sName);
            
            // Every item uses small image index 0.
            tvi.SmallImageIndex = 0;	//IconConst
            ((NavBarItem)tvi).Tag = ctp;
            
            return tvi;
        }


        #endregion
    }
}
