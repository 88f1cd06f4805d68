/*
 * Edits a double value in a calculator editor, with ImmediateChange turned off after the base
 * class has initialized.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
	public class EditorDescriptorDouble: EditorDescriptor
	{
		protected override void Initialize (System.Type AType, object value, object data)
		{
			base.Initialize (AType, value, data);
			ImmediateChange = false;
			Editor = new RepositoryItemCalcEdit();
		}
	}
}
