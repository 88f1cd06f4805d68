using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Feig;
using System.Threading.Tasks;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Database;
using Sydefen.Definitions.Calendar;
using Sydefen.Utils.ConfigDBManager;




namespace Sydefen.ComponentProvider.Components.Feig
{
	public partial class FeigComponent
	{
		#region Dynamic Properties Handling
		/// <summary>
		/// Order matters. Appointments load first, then the persisted user list overrides the
		/// property. Runtime values may then replace the users again, so Scanner and Groups are
		/// rewired last on whatever list is current.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();
			foreach (FeigScanner scanner in this._Property_Scanner.Values)
			{
				//preset the channel.SPID property
				//it is an unsigned int, but will be serialized in database as a very long number
				//on retrieval it will then be converted to a long, otherwise it is not convertable
				SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(scanner.Name);
				if (sp != null)
				{
					scanner.SPID = sp.SPID;
				}
				this.AppointmentsLoad(scanner, true);
				this.AppointmentsLoad(scanner, false);
			}
			this.AppointmentsLoad(null, true);
			this.AppointmentsLoad(null, false);


			// Only an object of exactly type UserList is accepted; anything else keeps the
			// property value.
			object userlistBackup = this.ConfigValuesLoad("Users");
			if (userlistBackup != null && userlistBackup.GetType() == typeof(UserList))
				this._Property_Users = userlistBackup as UserList;



			this._DriverActivated = this._Property_DriverOnOff;
			// Runs after _DriverActivated is set and after the user backup is restored, because it
			// imports onto that list.
			this.RuntimeValues_Load();
			//preset pass
			this._Property_Users.Scanner = this._Property_Scanner;
			this._Property_Users.Groups = this._Property_Groups;
		}

		public override void Dispose()
		{
			// Cleanup is queued on a background task, so base.Dispose may finish before it runs.
			Task.Factory.StartNew(() => this.CleanUp(true, true));
			base.Dispose();
		}
		#endregion
	}
}
