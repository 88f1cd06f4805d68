/*
 * Holds one test group number for binding, fixed when Import creates the instance.
 */
using Sydefen.Utils.WpfUtils;

namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
	public class TriggerBatchTestModel : BindableObject
	{
		#region Var
		private byte _Group;
		#endregion

		#region Properties
		public byte Group { get { return _Group; } }
		#endregion

		#region Constructor
		private TriggerBatchTestModel(byte Group)
		{
			_Group = Group;
		}

		public static TriggerBatchTestModel Import(byte TestGroup)
		{
			TriggerBatchTestModel instance = new TriggerBatchTestModel(TestGroup);
			return instance;
		}
		#endregion
	}
}
