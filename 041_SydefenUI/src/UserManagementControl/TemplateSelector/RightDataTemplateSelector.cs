using Sydefen.UI.UserManagementControl.Enums;
using Sydefen.UI.UserManagementControl.Model;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.UI.UserManagementControl.TemplateSelector
{
	/// <summary>
	/// Provides templates for items to show within a list view, specific for rights tab.
	/// </summary>
	public class RightDataTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Returns template for an item.
		/// </summary>
		/// <param name="item">The item to be shown.</param>
		/// <param name="container">The container, in which the item is shown.</param>
		/// <returns>The to the object and the type of container given <see cref="DataTemplate"/>.</returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			Model.Right right = item as Right;
			FrameworkElement element = container as FrameworkElement;
			// Anything other than a right in a framework element gets the default WPF selection.
			if (right == null || element == null)
			{
				return base.SelectTemplate(item, container);
			}
			RightType rightType = right.RightType;
			switch (rightType)
			{
				// Page rights are read-only; every other right type gets the editable default
				// template.
				case RightType.PageRight:
					return element.TryFindResource("ReadOnlyItemTemplate") as DataTemplate;
			}

			return element.TryFindResource("DefaultItemTemplate") as DataTemplate;
		}
	}
}
