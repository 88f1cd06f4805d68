using Sydefen.Definitions.Rights;
using Sydefen.UI.UserManagementControl.Enums;
using Sydefen.UI.UserManagementControl.Model;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.UI.UserManagementControl.TemplateSelector
{
	/// <summary>
	/// Provides templates for items to show within a list view, specific for the group tab.
	/// </summary>
	public class GroupDataTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Returns template for an group item.
		/// </summary>
		/// <param name="item">The item to be shown.</param>
		/// <param name="container">The container, in which the item is shown.</param>
		/// <returns>The to the object and the type of container given <see cref="DataTemplate"/>.</returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			Group group = item as Group;
			FrameworkElement element = container as FrameworkElement;
			// Non-group items fall through here. Note element is used in this branch without a
			// null check.
			if (group == null || element == null)
			{
				if (item is GroupItem<User> || item is GroupItem<Right>)
				{
					return element.TryFindResource("DefaultGroupItemTemplate") as DataTemplate;
				}
				else if (item is Link<Right> && ((item as Link<Right>).LinkedItem.RightType == Enums.RightType.PageRight))
				{
					return element.TryFindResource("ReadOnlyItemTemplate") as DataTemplate;
				}
				return element.TryFindResource("DefaultItemTemplate") as DataTemplate;
			}
			// The three built-in groups are shown read-only, whatever their contents.
			if (group.Id.ID == UserManagerDef.AdministratorsGroupID || group.Id.ID == UserManagerDef.UsersGroupID || group.Id.ID == UserManagerDef.GuestsGroupID)
			{
				return element.TryFindResource("ReadOnlyGroup") as DataTemplate;
			}
			return element.TryFindResource("EditableGroup") as DataTemplate;
		}
	}
}
