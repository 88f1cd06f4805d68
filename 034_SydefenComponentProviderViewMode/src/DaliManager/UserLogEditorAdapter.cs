/*
 * Keeps a DALI test record and mirrors its user log entries into a bindable collection, next to a
 * bindable text for a new entry and a view-model id. The constructor clears the entry text and
 * loads the logs at once; Update swaps in another record and reloads. The collection instance
 * never changes, so bound views keep their reference while its contents are cleared and refilled.
 */
using System.Collections.ObjectModel;
using Sydefen.Definitions.Dali;
using Sydefen.Utils.WpfUtils;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
	/// <summary>
	/// Die Klasse vereinfacht die Benutzung von Benutzenkommentaren.
	/// Sie generiert som ne Liste mit Log-Einträgen.
	/// Des weiteren kann man so das Ganze an den UserLog-Editor (im GUI) dranbinden.
	/// </summary>
	public class UserLogEditorAdapter : BindableObject
	{
		private string _NewLogEntryMessage;
		
		public ObservableCollection<DaliTestUserLogModel> UserLogs
		{
			get
			{
				return this._UserLogs;
			}
		}

		public string NewLogEntryMessage
		{
			get
			{
				return this._NewLogEntryMessage;
			}
			set
			{
				if(_NewLogEntryMessage != value)
				{
					this._NewLogEntryMessage = value;
					OnPropertyChanged("NewLogEntryMessage");
				}
			}
		}

		private PPCID _ViewModelId;
		public PPCID ViewModelId
		{
			get
			{
				return this._ViewModelId;
			}
			set
			{
				if(_ViewModelId != value)
				{
					this._ViewModelId = value;
					OnPropertyChanged("ViewModelId");
				}
			}
		}

		/// <summary>
		/// Readonly, so the instance returned by UserLogs never changes; only its contents are
		/// replaced.
		/// </summary>
		private readonly ObservableCollection<DaliTestUserLogModel> _UserLogs = new ObservableCollection<DaliTestUserLogModel>();
		private DaliDBRecord DaliDbRecord;
		

		public UserLogEditorAdapter(DaliDBRecord daliRecord)
		{
			this.DaliDbRecord = daliRecord;
			this.NewLogEntryMessage = string.Empty;

			LoadUserLogs();
		}

		/// <summary>
		/// Clears the list, then adds one wrapped model per log from GetUserLog, raising a change
		/// for each item. A null record throws here, including when called from the constructor.
		/// </summary>
		private void LoadUserLogs()
		{
			UserLogs.Clear();
			
			foreach (DaliManagerUserLog curLog in DaliDbRecord.GetUserLog())
			{
				UserLogs.Add(DaliTestUserLogModel.Import(curLog));
			}
		}

		public void Update(DaliDBRecord daliDbRecord)
		{
			this.DaliDbRecord = daliDbRecord;
			LoadUserLogs();
		}
    }
}
