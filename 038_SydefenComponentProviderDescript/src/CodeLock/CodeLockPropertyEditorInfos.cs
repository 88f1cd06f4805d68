/*
 * Binds the "CodeLockComponent.CodeLockOutputs" key to CodeLockOutputEntryListEditorDescriptor
 * through EditorsProvider.Singleton.
 */
using Sydefen.Editors;
using Sydefen.Editors.CodeLock;


namespace Sydefen.ComponentProvider.Descriptions.CodeLock
{
	public class CodeLockPropertyEditorInfos
	{

		public static void InitPropertyEditorInfos()
		{
			EditorsProvider.Singleton.RegisterEditorDescriptor("CodeLockComponent.CodeLockOutputs", typeof(CodeLockOutputEntryListEditorDescriptor));
		}
	}
}
