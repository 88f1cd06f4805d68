/*
 * Holds one lazily created registry that maps element template Guids to parameter editors. The
 * first read of Singleton creates it, and ShutDown disposes it and clears the field, so the next
 * read gives a new, empty registry. Register refuses a Guid that is already present, and
 * GetEditorForElementTemplate throws when none is found, so callers can test
 * HasEditorForElementTemplate first.
 */
namespace SELDATRO.Editor
{
	using System;
	using System.Collections;

	public class ParameterEditorRegistry : System.IDisposable
	{
		private static ParameterEditorRegistry s_singleton = null;
		/// <summary>
		/// Keys are template Guids, and values are editors; Contains tests keys only.
		/// </summary>
		private SortedList m_editors = new SortedList();

		private ParameterEditorRegistry()
		{
		}

		public void Register(Guid templateId, IParameterEditor editor)
		{
			// first check if the registry already contains an editor for the supplied template
			// id
			if (m_editors.Contains(templateId))
			{
				// throw an exception
				throw new ArgumentException(
					string.Format("Parameter editor already registered for template ID '{0}'", 
						templateId.ToString()),
					"templateId");
			}

			// if not, insert it into the registry
			m_editors.Add(templateId, editor);
		}

		public IParameterEditor GetEditorForElementTemplate(Guid templateId)
		{
			if (m_editors.Contains(templateId))
			{
				// return the editor contained
				return m_editors[templateId] as IParameterEditor;
			}
			else
			{
				// throw an exception
				throw new ArgumentException(
					string.Format("No Parameter editor registered for template '{0}'", 
						templateId.ToString()), 
					"templateId");
			}
		}
		
		public bool HasEditorForElementTemplate(Guid templateId)
		{
			return m_editors.Contains(templateId);
		}

		public static void ShutDown()
		{
			if (s_singleton != null)
			{
				s_singleton.Dispose();
				s_singleton = null;
			}
		}

		public static ParameterEditorRegistry Singleton
		{
			get
			{
				if (s_singleton == null)
				{
					s_singleton = new ParameterEditorRegistry();
				}

				return s_singleton;
			}
		}

		public void Dispose()
		{
			// Always takes index 0 and removes it after disposing, so the loop ends with the list
			// empty; editors that are not IDisposable are simply dropped.
			while (m_editors.Count > 0)
			{
				IParameterEditor editor = m_editors.GetByIndex(0) as IParameterEditor;
				if (editor is IDisposable)
				{
					(editor as IDisposable).Dispose();
				}
				m_editors.RemoveAt(0);
			}
		}
	}
}
