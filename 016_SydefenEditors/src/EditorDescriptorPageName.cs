/*
 * Supplies a dropdown editor whose text box is hidden, so values are picked from the list rather
 * than typed, and posts each selection straight away.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors
{
	/// <summary>
	/// Implementiert die Klasse EditorDescriptorPageName.
	/// </summary>
	public class EditorDescriptorPageName : EditorDescriptor
	{
        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);

            ImmediateChange = false;
            CreateMultipleTimes = true;
            RepositoryItemComboBox lCombo = new RepositoryItemComboBox();
            ((RepositoryItemButtonEdit)lCombo).TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.Editor = lCombo;

            // Paired with the unsubscribe in Dispose, which is guarded for the case where
            // Initialize never assigned Editor.
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            // Commits each new selection as soon as the value changes; any exception is logged as
            // a warning and swallowed, so the value change itself is not interrupted.
            try
			{
                if (EditorContainer != null)
                {
                    EditorContainer.PostEditor();
                }
			}
			catch (Exception ex)
			{
                SimpleTrace.Warning(ex.ToString());
			}
        }
        
        #region Dispose

        /// <summary>
        /// Gibt alle verwendeten Ressourcen frei.
        /// </summary>
        public override void Dispose()
        {
            if (Editor != null)
            {
                Editor.EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
        #endregion
    }
}
