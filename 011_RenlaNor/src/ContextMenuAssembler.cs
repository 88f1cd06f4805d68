/*
 * Adds entries to a Windows Forms context menu for a selection passed in as a collection. Append
 * classifies the selection by the exact runtime type of its first item. Graphical elements get a
 * delete entry, plus a parameter-editor entry when exactly one element is selected and its
 * template has a registered editor. Graphical links get only a delete entry. The element chosen
 * for the editor is kept in a field until its menu item is clicked and StartEditor reads it.
 */
using System.Collections;
using SELDATRO.Editor;
using SELDATRO.Editor.Interfaces;
using LorviTor;
using System;
using SELDATRO.Editor.Commands;

namespace RenlaNor
{
	public class ContextMenuAssembler : SELDATRO.Editor.Interfaces.IContextMenuAssembler
	{
		private SELDATRO.Editor.LayoutGraphic _graphic;
		/// <summary>
		/// Set while a single-element menu is built; StartEditor reads it later, when the item is
		/// clicked.
		/// </summary>
		private IElement _elementForParameterEditor;

		public ContextMenuAssembler(SELDATRO.Editor.LayoutGraphic graphic)
		{
			_graphic = graphic;
		}
		
		private void AppendForGraphicalElements(System.Collections.ICollection elements, System.Windows.Forms.ContextMenu menu)
		{
			// With two or more elements selected, only the delete entry is added.
			if (elements.Count == 1)
			{
				IEnumerator enumerator = elements.GetEnumerator();
				enumerator.Reset();
				enumerator.MoveNext();
				GraphicalElement graphicalElement = enumerator.Current as GraphicalElement;
			
				if (ParameterEditorRegistry.Singleton.HasEditorForElementTemplate(graphicalElement.LogicElement.TemplateId))
				{
					_elementForParameterEditor = graphicalElement.LogicElement;
					IParameterEditor editor = ParameterEditorRegistry.Singleton.GetEditorForElementTemplate(graphicalElement.LogicElement.TemplateId);
					string menueText = null;
					// For a simple editor, the description is a format string whose first
					// placeholder receives the element's localized type name; other editors show
					// their description unchanged.
					if (editor is SimpleParameterEditor)
						menueText = string.Format(editor.Description, Definitions.TemplateDefinitions.GetLocalizedElementType(graphicalElement.LogicElement));
					else
						menueText = editor.Description;
					menu.MenuItems.Add(new System.Windows.Forms.MenuItem(menueText, new EventHandler(StartEditor)));
				}
			}
			// The delete command receives the underlying logic elements rather than the graphical
			// wrappers, gathered when the menu is built.
			System.Collections.Queue queue = new System.Collections.Queue();
			foreach (GraphicalElement graphicalElement in elements)
			{
				queue.Enqueue(graphicalElement.LogicElement);
			}
			// Commands nest so that clicking asks the user first, then runs the deletion through
			// the undoable wrapper with its label.
			CommandAdapter deleter = new CommandAdapter(
				new UserConfirmedCommand(new UndoableCommand(_graphic, new DeleteElementsCommand(_graphic, queue, null), SELDATRO.Editor.UserMessages.LabelDeleteMarkedElements), 
				                         SELDATRO.Editor.UserMessages.CaptionDelete, SELDATRO.Editor.UserMessages.ConfirmationDeleteElements));
			menu.MenuItems.Add(new System.Windows.Forms.MenuItem(RenlaNor.UserMessages.ContextMenuEntryDelete, new EventHandler(deleter.Execute)));
		}
		
		private void AppendForGraphicalLinks(System.Collections.ICollection links, System.Windows.Forms.ContextMenu menu)
		{
			System.Collections.Queue queue = new System.Collections.Queue();
			foreach (GraphicalLink graphicalLink in links)
			{
				queue.Enqueue(graphicalLink.LogicLink);
			}
			CommandAdapter deleter = new CommandAdapter(
				new UserConfirmedCommand(new UndoableCommand(_graphic, new DeleteLinksCommand(_graphic, queue, null), SELDATRO.Editor.UserMessages.LabelDeleteMarkedLinks),
				                         SELDATRO.Editor.UserMessages.CaptionDelete, SELDATRO.Editor.UserMessages.ConfirmationDeleteLinks));
			menu.MenuItems.Add(new System.Windows.Forms.MenuItem(RenlaNor.UserMessages.ContextMenuEntryDelete, new EventHandler(deleter.Execute)));
		}
		
		private void StartEditor(Object sender, EventArgs args)
		{
			// The registry is checked again at click time before the editor is fetched and shown.
			if (_elementForParameterEditor != null && ParameterEditorRegistry.Singleton.HasEditorForElementTemplate(_elementForParameterEditor.TemplateId))
			{
				IParameterEditor editor = ParameterEditorRegistry.Singleton.GetEditorForElementTemplate(_elementForParameterEditor.TemplateId);
				_graphic.ShowParameterEditorFor(editor, _elementForParameterEditor);
			}
		}
		
		/// <summary>
		/// Only the first item is inspected, and types must match exactly, so a subclass instance
		/// does not count. An empty collection yields false.
		/// </summary>
		private bool ContainsElementsOfType(System.Collections.ICollection collection, Type type)
		{
			if (collection.Count > 0)
			{
				IEnumerator enumerator = collection.GetEnumerator();
				enumerator.Reset();
				enumerator.MoveNext();
				return enumerator.Current.GetType().Equals(type);
			}
			else
				return false;
		}
		
		#region IContextMenuAssembler Members
        void SELDATRO.Editor.Interfaces.IContextMenuAssembler.Append(object subject, System.Windows.Forms.ContextMenu menu)
		{
			if (subject is ICollection)
			{
				// Elements are checked first; the return keeps link entries from also being added.
				// A subject that is not a collection adds nothing.
				if (ContainsElementsOfType(subject as ICollection, typeof(GraphicalElement)))
				{
					AppendForGraphicalElements(subject as ICollection, menu);
					return;
				}
				if (ContainsElementsOfType(subject as ICollection, typeof(GraphicalLink)))
				{
					AppendForGraphicalLinks(subject as ICollection, menu);
				}
			}
		}
		#endregion

		/// <summary>
		/// Wraps a parameterless command so it can serve as a menu click handler; the sender and
		/// event arguments are ignored.
		/// </summary>
		private class CommandAdapter
		{
			private SELDATRO.Editor.Interfaces.ICommand _delegatee;
			
			public CommandAdapter(SELDATRO.Editor.Interfaces.ICommand deleter)
			{
				_delegatee = deleter;
			}

			public void Execute(Object sender, EventArgs e)
			{
				_delegatee.Execute();
			}
		}
		
	}
}
