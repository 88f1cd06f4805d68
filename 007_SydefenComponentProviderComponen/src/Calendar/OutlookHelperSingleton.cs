/*
 * Imports calendar appointments from an Exchange server in the background and hands them over as a
 * list of CalendarAppointment objects. A caller starts ExchangeAppointmentImport on the lazily
 * created shared instance, passing account settings and a SharedProperty. The BackgroundWorker
 * then runs Worker_DoWork, which finds matching calendar folders, reads appointments in a date
 * window and turns each one into a DevExpress appointment wrapped in an ExtendedAppointment.
 * Worker_RunWorkerCompleted raises AppointmentsImported with the list on success and, whatever the
 * outcome, clears the busy flag and publishes it through the SharedProperty. Private weekday,
 * week-of-month and date helpers turn Exchange recurrence values and dates into numeric or text
 * strings.
 */
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Compatibility;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.DCP.Communication.LocalProxy;
using Sydefen.Definitions;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Logger;
using Sydefen.Utils;
using Sydefen.Utils.Settings;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Appointment = Microsoft.Exchange.WebServices.Data.Appointment;
using AppointmentType = Microsoft.Exchange.WebServices.Data.AppointmentType;
using WeekDays = DevExpress.XtraScheduler.WeekDays;
using WeekOfMonth = Sydefen.Definitions.Calendar.WeekOfMonth;

namespace Sydefen.ComponentProvider.Components.Calendar
{
	/// <summary>
	/// Carries the import result to AppointmentsImported handlers; Data holds the
	/// List&lt;CalendarAppointment&gt; built by Worker_DoWork.
	/// </summary>
	public class ImportedEventArgs
	{
		public Object Data { get; protected set; }

		public ImportedEventArgs(Object Data)
		{
			this.Data = Data;

		}
	}

	public class OutlookHelperSingleton
	{
		#region Singleton
		private static OutlookHelperSingleton _OutlookHelperInstance;

		/// <summary>
		/// Created on first access and kept for the process lifetime, so every caller of Singleton
		/// shares one worker, one busy flag and one event.
		/// </summary>
		public static OutlookHelperSingleton Singleton
		{
			get
			{
				if (_OutlookHelperInstance == null)
				{
					_OutlookHelperInstance = new OutlookHelperSingleton();
				}
				return _OutlookHelperInstance;
			}
		}
		#endregion

		#region Variables
		/// <summary>
		/// Set by each ExchangeAppointmentImport call; both worker handlers publish the busy state
		/// through it, so it must be assigned before the worker starts.
		/// </summary>
		private SharedProperty _SpExportBusy;
		private BackgroundWorker worker = new BackgroundWorker();
		/// <summary>
		/// Guards ExchangeAppointmentImport; it is set true inside Worker_DoWork and reset to false
		/// in both worker handlers.
		/// </summary>
		private bool bIsRunning;
		#endregion

		#region Events
		public event EventHandler<ImportedEventArgs> AppointmentsImported;
		#endregion

		#region Constructor
		private OutlookHelperSingleton()
		{
			// Replaces the instance from the field initializer and wires the two handlers once,
			// since the constructor runs only once.
			worker = new System.ComponentModel.BackgroundWorker();
			worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
			worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
		}
		#endregion

		#region Methods
		public void ExchangeAppointmentImport(ExchangeAccount arguments, SharedProperty spExportBusy)
		{
			// A request made while an import is marked running is dropped without notice, and the
			// caller gets no event for it.
			if (bIsRunning)
			{
				return;
			}

			try
			{
				_SpExportBusy = spExportBusy;
				// BackgroundWorker throws InvalidOperationException if it is still busy; that
				// exception is logged below and the request is lost.
				worker.RunWorkerAsync(arguments);
			}
			catch (Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
			}
		}
		#endregion

		#region Worker-Methods
		void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				// Worker_DoWork sets Cancel on failure, so a failed import arrives here as
				// Cancelled and e.Result is never read; reading Result from a cancelled run would
				// throw.
				if (e.Error == null && e.Cancelled == false)
				{
					// An exception thrown here by a handler is logged by the catch, and the
					// finally block still clears the busy state.
					AppointmentsImported(this, new ImportedEventArgs(e.Result));
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
			}
			finally
			{
				bIsRunning = false;
				// Publishes false after every run, successful or not, so consumers of the shared
				// property see the import end.
				_SpExportBusy.SendValue(bIsRunning);
			}
		}

		void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Marks the import busy and publishes true before any network work starts.
				bIsRunning = true;
				_SpExportBusy.SendValue(bIsRunning);

				ExchangeAccount args = e.Argument as ExchangeAccount;
				List<CalendarAppointment> lstComAppointments = new List<CalendarAppointment>();

				// Builds the EWS client from the account's version, credentials and explicit URL.
				ExchangeService service = new ExchangeService(args.Version);
				service.Credentials = new WebCredentials(args.User, args.Pwd, args.Domain);
				service.Url = new Uri(args.Url);

				// The folder search page size comes from server settings; only this first page of
				// folders is examined.
				int ExchangeImportFolderView = ServerConfigSettingsManager.Singleton.GetEWSImportFolderView();

				FolderView folderView = new FolderView(ExchangeImportFolderView);
				// Deep traversal from the mailbox root finds calendar folders at any depth, not
				// only the default calendar.
				folderView.Traversal = FolderTraversal.Deep;
				folderView.PropertySet = new PropertySet(FolderSchema.FolderClass,
													  FolderSchema.DisplayName,
													  FolderSchema.TotalCount,
													  FolderSchema.ParentFolderId);
				FindFoldersResults findFolderResults = service.FindFolders(WellKnownFolderName.Root, folderView);
				foreach (Folder fld in findFolderResults.Folders)
				{
					if (fld is CalendarFolder)
					{
						CalendarFolder cf = fld as CalendarFolder;
						// An empty CalendarName imports from every calendar folder; otherwise the
						// display name must match, ignoring case.
						if (String.IsNullOrEmpty(args.CalendarName) || cf.DisplayName.ToLower().Equals(args.CalendarName.ToLower()))
						{
							// The window runs from midnight today to the current time plus Days.
							// For example, Days = 7 at 14:30 gives today 00:00 up to 14:30 seven
							// days later.
							DateTime start = DateTime.Now.Date;
							DateTime end = DateTime.Now.AddDays(args.Days);

							int ExchangeImportNumAppts = ServerConfigSettingsManager.Singleton.GetEWSImportNumAppts();

							// CalendarView expands recurring series into single occurrences within
							// the window and returns at most ExchangeImportNumAppts items per
							// folder.
							CalendarView cview = new CalendarView(start, end, ExchangeImportNumAppts);
							//optimize: load only wanted fields
							cview.PropertySet = new PropertySet(ItemSchema.Subject, AppointmentSchema.Start, AppointmentSchema.End, AppointmentSchema.Duration,
																AppointmentSchema.IsAllDayEvent, AppointmentSchema.IsRecurring,
																AppointmentSchema.Location, AppointmentSchema.AppointmentType);
							FindItemsResults<Appointment> appts = cf.FindAppointments(cview);

							foreach (Appointment appt in appts)
							{
								ExtendedAppointmentProperties exAppProp = new ExtendedAppointmentProperties();
								String recurrenceInfo = String.Empty;

								exAppProp.Subject = appt.Subject;
								exAppProp.Start = appt.Start;
								exAppProp.End = appt.End;
								exAppProp.Duration = appt.Duration;
								exAppProp.IsAllDayEvent = appt.IsAllDayEvent;
								exAppProp.LocationField = appt.Location;
								AppointmentType at = appt.AppointmentType;
								//be carefull “body.ToString()” this code would return only FIRST 255 chars of the body string!!
								appt.Load(new PropertySet(ItemSchema.Body));
								// The body is loaded in a separate request for each appointment,
								// because a calendar search does not return it, and its HTML is
								// converted by HtmlHelper.
								exAppProp.Description = HtmlHelper.ConvertHtml(appt.Body);
								DevExpress.XtraScheduler.Appointment devXpressAppointment = null;
								// This is a fresh GUID, not the Exchange item ID, so the same
								// appointment gets a new ID on every import.
								String plainExchangeAppointmentID = Guid.NewGuid().ToString();
								ExtendedAppointment extendedAppointment = null;

								// Single, exception and occurrence items all become normal,
								// non-recurring DevExpress appointments, so no recurrence pattern
								// is carried over.
								switch (at)
								{
									case AppointmentType.Single:
										devXpressAppointment = StaticAppointmentFactory.CreateAppointment(DevExpress.XtraScheduler.AppointmentType.Normal);
										extendedAppointment = new ExtendedAppointment(plainExchangeAppointmentID, devXpressAppointment);
										break;

									case AppointmentType.Exception:
										devXpressAppointment = StaticAppointmentFactory.CreateAppointment(DevExpress.XtraScheduler.AppointmentType.Normal);
										extendedAppointment = new ExtendedAppointment(plainExchangeAppointmentID, devXpressAppointment);
										break;
									case AppointmentType.Occurrence:
										devXpressAppointment = StaticAppointmentFactory.CreateAppointment(DevExpress.XtraScheduler.AppointmentType.Normal);
										extendedAppointment = new ExtendedAppointment(plainExchangeAppointmentID, devXpressAppointment);
										break;
								}
								// Copies the collected fields onto the DevExpress appointment and
								// resolves the output device from the location text.
								CreateExtendedAppointment(extendedAppointment, exAppProp, args);
								CalendarAppointment calAppKey = new CalendarAppointment();
								calAppKey.Appointment = extendedAppointment;
								lstComAppointments.Add(calAppKey);
							}
						}
					}
				}

				e.Result = lstComAppointments;
			}
			catch (Exception ex)
			{
				// Setting Cancel makes the completed handler skip the event; any error aborts the
				// whole import, and appointments already read are discarded.
				e.Cancel = true;
				e.Result = null;
				SimpleTrace.DebugError(ex.ToString());
			}
			finally
			{
				// Only the flag is cleared here; the shared property is updated in
				// Worker_RunWorkerCompleted.
				bIsRunning = false;
			}
		}

		/// <summary>
		/// Returns true only for https URLs; a malformed string throws UriFormatException from the
		/// Uri constructor.
		/// </summary>
		private bool RedirectionUrlValidationCallback(String redirectionUrl)
		{
			bool result = false;

			Uri redirectionUri = new Uri(redirectionUrl);

			// Validate the contents of the redirection URL. In this simple validation
			// callback, the redirection URL is considered valid if it is using HTTPS
			// to encrypt the authentication credentials. 
			if (redirectionUri.Scheme == "https")
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Fills the DevExpress appointment from the collected Exchange values and sets fixed sync
		/// markers; the location text selects the output device and is then cleared.
		/// </summary>
		private void CreateExtendedAppointment(ExtendedAppointment exApp, 
			ExtendedAppointmentProperties exAppProp, ExchangeAccount arg)
		{
			exApp.DevXpressAppointment.Subject = exAppProp.Subject;
			exApp.DevXpressAppointment.Start = exAppProp.Start;
			exApp.DevXpressAppointment.End = exAppProp.End;
			exApp.DevXpressAppointment.Description = exAppProp.Description;
			exApp.DevXpressAppointment.AllDay = exAppProp.IsAllDayEvent;

			// Label 0 and both send flags set to true apply to every imported appointment,
			// whatever the source data.
			exApp.DevXpressAppointment.LabelId = 0;
			exApp.SendStartValue = true;
			exApp.SendEndValue = true;
			exApp.SyncOutlook = "OUTLOOK_SYNC";
			exApp.iCalImport = string.Empty;
			//get the device
			exApp.OutputId = GetOutputId(exAppProp.LocationField, arg.Outputlist);
			exApp.LocationField = string.Empty;

		}

		

		/// <summary>
		/// Returns a weekday bit mask as a decimal string, with Sunday = 1 up to Saturday = 64. The
		/// group values combine bits: Weekday 62 = 2+4+8+16+32 (Monday to Friday), WeekendDay 65 =
		/// 1+64, and Day 127 covers all seven days.
		/// </summary>
		private String GetWeekDay(DayOfTheWeek DayOfWeek)
		{
			String str = string.Empty;
			int i = 0;

			#region Wochentag
			switch (DayOfWeek)
			{
				case DayOfTheWeek.Monday:
					i |= 2;
					break;
				case DayOfTheWeek.Tuesday:
					i |= 4;
					break;
				case DayOfTheWeek.Wednesday:
					i |= 8;
					break;
				case DayOfTheWeek.Thursday:
					i |= 16;
					break;
				case DayOfTheWeek.Friday:
					i |= 32;
					break;
				case DayOfTheWeek.Saturday:
					i |= 64;
					break;
				case DayOfTheWeek.Sunday:
					i |= 1;
					break;
				case DayOfTheWeek.Day:
					i |= 127;
					break;
				case DayOfTheWeek.Weekday:
					i |= 62;
					break;
				case DayOfTheWeek.WeekendDay:
					i |= 65;
					break;
			}
			#endregion
			str = i.ToString();
			return str;
		}



		/// <summary>
		/// Maps the Exchange week index onto WeekOfMonth and returns its integer value as text; an
		/// unmatched index falls back to First.
		/// </summary>
		private String GetWeekOfMonth(DayOfTheWeekIndex index)
		{
			WeekOfMonth wom = WeekOfMonth.First;

			#region WeekOfMonth
			switch (index)
			{
				case DayOfTheWeekIndex.First:
					wom = WeekOfMonth.First;
					break;
				case DayOfTheWeekIndex.Second:
					wom = WeekOfMonth.Second;
					break;
				case DayOfTheWeekIndex.Third:
					wom = WeekOfMonth.Third;
					break;
				case DayOfTheWeekIndex.Fourth:
					wom = WeekOfMonth.Fourth;
					break;
				case DayOfTheWeekIndex.Last:
					wom = WeekOfMonth.Last;
					break;
			}
			#endregion
			//returning value as integer
			return ((int)wom).ToString();
		}

		/// <summary>
		/// ORs the bit of each listed day, so {Monday, Friday} gives 2|32 = 34 and returns "34". An
		/// empty collection gives "0", and an exception returns an empty string after logging.
		/// </summary>
		private String GetWeekDays(DayOfTheWeekCollection daysOfTheWeek)
		{
			String strWeekdays = String.Empty;
			try
			{
				int i = 0;
				WeekDays weekDays;

				foreach (DayOfTheWeek week in daysOfTheWeek)
				{
					switch (week)
					{
						case DayOfTheWeek.Sunday:
							i |= 1;
							break;
						case DayOfTheWeek.Monday:
							i |= 2;
							break;
						case DayOfTheWeek.Tuesday:
							i |= 4;
							break;
						case DayOfTheWeek.Wednesday:
							i |= 8;
							break;
						case DayOfTheWeek.Thursday:
							i |= 16;
							break;
						case DayOfTheWeek.Friday:
							i |= 32;
							break;
						case DayOfTheWeek.Saturday:
							i |= 64;
							break;
					}
				}

				// The cast through WeekDays keeps the same number; the string is the raw mask.
				weekDays = (WeekDays)i;
				//returning value as integer
				strWeekdays = ((int)weekDays).ToString();
			}
			catch (Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
			}
			return strWeekdays;
		}

		/// <summary>
		/// Formats as month/day/year with 24-hour time and zero padding. For example, month 3, day
		/// 5 at 9:07:03 gives 03/05/yyyy 09:07:03 with the year as four digits. Culture settings
		/// don't alter this, since the slashes are literal text.
		/// </summary>
		private String FormatDateTime(DateTime dt)
		{
			return String.Format("{0}/{1}/{2} {3}:{4}:{5}", dt.Month.ToString("00"),
														dt.Day.ToString("00"),
														dt.Year.ToString("0000"),
														dt.Hour.ToString("00"),
														dt.Minute.ToString("00"),
														dt.Second.ToString("00"));
		}

		/// <summary>
		/// Finds the first CalendarOutput whose Name matches, ignoring case, and returns its ID. An
		/// empty name, no match or a logged exception yields Guid.Empty.
		/// </summary>
		private Guid GetOutputId(String name, CalendarOutputList outputList)
		{
			Guid id = Guid.Empty;
			try
			{
				if (!String.IsNullOrEmpty(name))
				{
					foreach (Object elem in outputList.Values)
					{
						CalendarOutput co = elem as CalendarOutput;
						if (co != null)
						{
							if (co.Name.ToLower().Equals(name.ToLower()))
							{
								id = co.ID;
								break;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
			}

			return id;
		}
		#endregion

		#region helper classes
		/// <summary>
		/// class which bundles all settings which are necessary to connect to the outlook account
		/// </summary>
		internal class Arguments
		{
			public String CalendarName { get; set; }
			public String Url { get; set; }
			public String User { get; set; }
			public String Pwd { get; set; }
			public String Domain { get; set; }
			public bool Autodiscover { get; set; }
			public ExchangeVersion Version { get; set; }
			public CalendarOutputList Outputs { get; private set; }

			/// <summary>
			/// Outputs is fixed at construction; the connection fields are set afterwards through
			/// their setters.
			/// </summary>
			public Arguments(CalendarOutputList outputs)
			{
				Outputs = outputs;
			}
		}

		/// <summary>
		/// class to bundle requested properties in one structure
		/// </summary>
		internal class ExtendedAppointmentProperties
		{
			/// <summary>
			/// Worker_DoWork fills Start, End, Subject, Duration, IsAllDayEvent, LocationField and
			/// Description; CreateExtendedAppointment reads all of these except Duration.
			/// </summary>
			public DateTime Start { get; set; }
			public DateTime End { get; set; }
			public String Subject { get; set; }
			public String Description { get; set; }
			public int LabelId { get; set; }
			public bool SendStartValue { get; set; }
			public bool SendEndValue { get; set; }
			public String SyncOutlook { get; set; }
			public String iCalImport { get; set; }
			public String LocationField { get; set; }
			public String OutputId { get; set; }
			public String RecurrenceXml { get; set; }
			public bool IsAllDayEvent { get; set; }
			public TimeSpan Duration { get; set; }
			public String RecInfoXml { get; set; }
		}
		#endregion
	}
}
