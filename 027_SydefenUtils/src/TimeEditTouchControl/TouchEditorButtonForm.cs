/*
 * Provides a touch keypad popup for editing a time value. The constructor copies the time from a
 * TouchNumber's timeEdit1 into its own TimeEdit and keeps that starting value for Cancel. Each
 * digit button overwrites one character of the "hh:mm:ss" text at the caret. It reads the caret
 * through LastSelection, checks the digit against hour, minute or second limits, then moves the
 * caret on. OK writes the result back to the TouchNumber. When the current culture's LCID is 1033,
 * hours run 01–12 and the AM/PM radio buttons decide the half of the day on OK; otherwise hours
 * run 00–23.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.DeviceListClasses;
using Sydefen.Definitions.Controls;
using Sydefen.Resources;


namespace TimeEditTouchControl
{
	/// <summary>
	/// Form whose only direct child is popupContainerControl2. All keypad controls live inside that
	/// panel, so InitImages and SetBorderStyleOfButtons search the panel's Controls collection, not
	/// the form's.
	/// </summary>
	public class TouchEditorButtonForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// C# runs static field initializers, including the default for BTN_TEXT_CANCEL, before
		/// this body, so InitStaticStrings always starts from that default.
		/// </summary>
		static TouchEditorButtonForm()
		{
			InitStaticStrings();
		}
		/// <summary>
		/// Cancel button caption, localized once per process by the static constructor and applied
		/// to tbCancel in each instance constructor.
		/// </summary>
		private static string BTN_TEXT_CANCEL = "Abbrechen";
		
		private static void InitStaticStrings()
		{
			System.Resources.ResourceManager resManager =	new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());
			// The field is passed by ref so ResXHelper.GetString can replace the default with the
			// resource value; whatever it holds afterwards becomes the Cancel caption.
			ResXHelper.GetString(resManager,"BTN_TEXT_CANCEL",ref BTN_TEXT_CANCEL); 
		}
		
		public DevExpress.XtraEditors.PopupContainerControl popupContainerControl2;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Working copy of the value: digit presses change this editor, and the TouchNumber sees
		/// the result only through sbOk_Click.
		/// </summary>
		public DevExpress.XtraEditors.TimeEdit timeEdit1;
		private Sydefen.Definitions.Controls.TouchButton tb1;
		private Sydefen.Definitions.Controls.TouchButton tb2;
		private Sydefen.Definitions.Controls.TouchButton tb3;
		private Sydefen.Definitions.Controls.TouchButton tb = new TouchButton();
		private Sydefen.Definitions.Controls.TouchButton tb4;
		private Sydefen.Definitions.Controls.TouchButton tb5;
		private Sydefen.Definitions.Controls.TouchButton tb6;
		private Sydefen.Definitions.Controls.TouchButton tb7;
		private Sydefen.Definitions.Controls.TouchButton tb8;
		private Sydefen.Definitions.Controls.TouchButton tb9;
		private Sydefen.Definitions.Controls.TouchButton tb0;
		private Sydefen.Definitions.Controls.TouchButton tbOk;
		private Sydefen.Definitions.Controls.TouchButton tbCancel;
		/// <summary>
		/// Gap in pixels between buttons and panel edges; ResizeControl multiplies it to place
		/// every column and row.
		/// </summary>
		private int _ButtonDistanceXY = 5;
		/// <summary>
		/// Cell size ResizeControl uses only to position buttons; the buttons' own size stays as
		/// InitializeComponent set it.
		/// </summary>
		private int _ButtonHeightWidth = 50;
		/// <summary>
		/// Source editor: its timeEdit1 value is read in the constructor and overwritten on OK, and
		/// both OK and Cancel move focus back to it.
		/// </summary>
		private TouchNumber _tn;
		/// <summary>
		/// Value at construction time, used by Cancel to reset the local editor and, under LCID
		/// 1033, to preselect AM or PM.
		/// </summary>
		private object _OldValue;
		/// <summary>
		/// Character offset in the "hh:mm:ss" text; offsets 2 and 5 are the colons, so the digit
		/// slots are 0, 1, 3, 4, 6 and 7.
		/// </summary>
		private int _LastSelection = 0;
		/// <summary>
		/// Receives the caret offset after each digit press.
		/// </summary>
		private int _SelectionStart = 0;
		private System.Windows.Forms.RadioButton rbAM;
		private System.Windows.Forms.RadioButton rbPM;


		public TouchEditorButtonForm(TouchNumber tn)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		
			// Initialisierung der Click-Ereignisse

			tbOk.Click += new EventHandler(sbOk_Click);
			tbOk.Text = "OK";

			// All digit buttons share one handler, fired on MouseDown rather than Click, and the
			// handler takes the digit from the sender's Text, so these Text values are what each
			// button enters.
			tb0.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb0.Text = "0";

			tb1.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb1.Text = "1";

			tb2.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb2.Text = "2";

			tb3.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb3.Text = "3";

			tb4.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb4.Text = "4";

			tb5.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb5.Text = "5";

			tb6.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb6.Text = "6";

			tb7.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb7.Text = "7";

			tb8.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb8.Text = "8";

			tb9.MouseDown += new MouseEventHandler(simpleButton7_Click);
			tb9.Text = "9";

			tbCancel.Click += new EventHandler(sbCancel_Click);
			tbCancel.Text = BTN_TEXT_CANCEL;

			// These steps need the controls from InitializeComponent. The first two affect only
			// TouchButtons in the panel, replacing the designer's FixedSingle borders with none.
			InitImages();
			SetBorderStyleOfButtons(BorderStyle.None);
			ResizeControl();

			_tn = tn;
			// tn must be non-null, since its timeEdit1 is read here right after _tn is set.
			_OldValue = _tn.timeEdit1.EditValue;
			this.timeEdit1.EditValue = _OldValue;
			popupContainerControl2.Show();
			// LCID 1033 is the en-US culture; only then are the AM/PM choices shown.
			if (System.Globalization.CultureInfo.CurrentCulture.LCID == 1033)
			{
				rbAM.Visible = true;
				rbPM.Visible = true;
				// Noon is 3600 * 12 = 43200 seconds. For example, 13:30 gives 48600, so PM is
				// checked, while a null value defaults to AM.
				if (_OldValue == null || ((DateTime)_OldValue).TimeOfDay.TotalSeconds < (3600 * 12))
				{
					rbAM.Checked = true;
					rbPM.Checked = false;
				}
				else
				{
					rbAM.Checked = false;
					rbPM.Checked = true;
				}
			}
			else
			{
				rbAM.Visible = false;
				rbPM.Visible = false;
			}
			// Attached after the initial EditValue assignment above, so that assignment does not
			// raise the event.
			this.timeEdit1.EditValueChanged += new System.EventHandler(this.timeEdit1_EditValueChanged);	// da die Property von der Konstruktor-Übergabe abhängt (s.oben) .. mit Designer so nicht realisierbar
		}

		/// <summary>
		/// Matches with GetType() == typeof(TouchButton), so subclasses of TouchButton are skipped,
		/// and the radio buttons and the TimeEdit are untouched.
		/// </summary>
		private void InitImages()
		{
			foreach (Control c in popupContainerControl2.Controls)
			{
				if (c.GetType() == typeof(TouchButton))
				{
					TouchButton tb = (c as TouchButton);
					tb.ButtonImage = ImagesDef.GetImage("DEFAULT_TOUCH_BUTTON_IMAGE");
				}
			}
		}

		/// <summary>
		/// Same exact-type filter as InitImages; the constructor passes BorderStyle.None.
		/// </summary>
		private void SetBorderStyleOfButtons(BorderStyle bs)
		{
			foreach (Control c in popupContainerControl2.Controls)
			{
				if (c.GetType() == typeof(TouchButton))
				{
					TouchButton tb = (c as TouchButton);
					tb.BorderStyle = bs;
				}
			}
		}

		public void ResizeControl()
		{
			//
			// Size of window
			this.SuspendLayout();
			// Panel width is 3 * 50 + 4 * 5 = 170 and height is 5 * 50 + 7 * 5 plus the TimeEdit
			// height, e.g. 285 + 20 = 305. The form's own size is not changed here.
			popupContainerControl2.Width = 3 * _ButtonHeightWidth + 4 * _ButtonDistanceXY;
			popupContainerControl2.Height = 5 * _ButtonHeightWidth + 7 * _ButtonDistanceXY + timeEdit1.Height;
			// Under en-US the editor sits at the left so the AM and PM buttons fit in the second
			// and third columns, at x = 60 and x = 115.
			if (System.Globalization.CultureInfo.CurrentCulture.LCID == 1033)
			{
				timeEdit1.Location = new System.Drawing.Point(_ButtonDistanceXY, _ButtonDistanceXY);
				rbAM.Location = new System.Drawing.Point(_ButtonDistanceXY * 2 + _ButtonHeightWidth, _ButtonDistanceXY);
				rbPM.Location = new System.Drawing.Point(_ButtonDistanceXY * 3 + 2* _ButtonHeightWidth, _ButtonDistanceXY);
			}
			else if (timeEdit1.Width > popupContainerControl2.Width)
			{
				timeEdit1.Location = new System.Drawing.Point(_ButtonDistanceXY, _ButtonDistanceXY);
				// Shrinks an over-wide editor to 170 - 15 = 155 pixels.
				timeEdit1.Width = popupContainerControl2.Width - (3 * _ButtonDistanceXY);
			}
			else
			{
				// Centers the editor; with the designer width 54 it lands at (170 - 54) / 2 = 58.
				timeEdit1.Location = new System.Drawing.Point((popupContainerControl2.Width - timeEdit1.Width) / 2, _ButtonDistanceXY);
			}
			// Rows start one gap below the editor and advance by 55 pixels. Columns are at x = 5,
			// 60 and 115, with 0 and OK in the middle column and Cancel on the right.
			int y = timeEdit1.Location.Y + timeEdit1.Height + _ButtonDistanceXY;
			tb1.Location = new System.Drawing.Point(_ButtonDistanceXY, y);
			tb2.Location = new System.Drawing.Point(2 * _ButtonDistanceXY + _ButtonHeightWidth, y);
			tb3.Location = new System.Drawing.Point(3 * _ButtonDistanceXY + 2*_ButtonHeightWidth, y);
			y += _ButtonHeightWidth + _ButtonDistanceXY;
			tb4.Location = new System.Drawing.Point(_ButtonDistanceXY, y);
			tb5.Location = new System.Drawing.Point(2 * _ButtonDistanceXY + _ButtonHeightWidth, y);
			tb6.Location = new System.Drawing.Point(3 * _ButtonDistanceXY + 2*_ButtonHeightWidth, y);
			y += _ButtonHeightWidth + _ButtonDistanceXY;
			tb7.Location = new System.Drawing.Point(_ButtonDistanceXY, y);
			tb8.Location = new System.Drawing.Point(2 * _ButtonDistanceXY + _ButtonHeightWidth, y);
			tb9.Location = new System.Drawing.Point(3 * _ButtonDistanceXY + 2*_ButtonHeightWidth, y);
			y += _ButtonHeightWidth + _ButtonDistanceXY;
			tb0.Location = new System.Drawing.Point(2 * _ButtonDistanceXY + _ButtonHeightWidth, y);
			y += _ButtonHeightWidth + _ButtonDistanceXY;
			tbOk.Location = new System.Drawing.Point(2 * _ButtonDistanceXY + _ButtonHeightWidth, y);
			tbCancel.Location = new System.Drawing.Point(3 * _ButtonDistanceXY + 2 * _ButtonHeightWidth, y);
			this.ResumeLayout();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.popupContainerControl2 = new DevExpress.XtraEditors.PopupContainerControl();
			this.rbPM = new System.Windows.Forms.RadioButton();
			this.rbAM = new System.Windows.Forms.RadioButton();
			this.tbCancel = new Sydefen.Definitions.Controls.TouchButton();
			this.tbOk = new Sydefen.Definitions.Controls.TouchButton();
			this.tb0 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb9 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb8 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb7 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb6 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb5 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb4 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb3 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb2 = new Sydefen.Definitions.Controls.TouchButton();
			this.tb1 = new Sydefen.Definitions.Controls.TouchButton();
			this.timeEdit1 = new DevExpress.XtraEditors.TimeEdit();
			((System.ComponentModel.ISupportInitialize)(this.popupContainerControl2)).BeginInit();
			this.popupContainerControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timeEdit1.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// popupContainerControl2
			// 
			this.popupContainerControl2.Controls.Add(this.rbPM);
			this.popupContainerControl2.Controls.Add(this.rbAM);
			this.popupContainerControl2.Controls.Add(this.tbCancel);
			this.popupContainerControl2.Controls.Add(this.tbOk);
			this.popupContainerControl2.Controls.Add(this.tb0);
			this.popupContainerControl2.Controls.Add(this.tb9);
			this.popupContainerControl2.Controls.Add(this.tb8);
			this.popupContainerControl2.Controls.Add(this.tb7);
			this.popupContainerControl2.Controls.Add(this.tb6);
			this.popupContainerControl2.Controls.Add(this.tb5);
			this.popupContainerControl2.Controls.Add(this.tb4);
			this.popupContainerControl2.Controls.Add(this.tb3);
			this.popupContainerControl2.Controls.Add(this.tb2);
			this.popupContainerControl2.Controls.Add(this.tb1);
			this.popupContainerControl2.Controls.Add(this.timeEdit1);
			this.popupContainerControl2.Location = new System.Drawing.Point(16, 6);
			this.popupContainerControl2.Name = "popupContainerControl2";
			this.popupContainerControl2.Size = new System.Drawing.Size(173, 336);
			this.popupContainerControl2.TabIndex = 22;
			// 
			// rbPM
			// 
			this.rbPM.Location = new System.Drawing.Point(125, 8);
			this.rbPM.Name = "rbPM";
			this.rbPM.Size = new System.Drawing.Size(40, 25);
			this.rbPM.TabIndex = 43;
			this.rbPM.Text = "PM";
			// 
			// rbAM
			// 
			this.rbAM.Location = new System.Drawing.Point(70, 8);
			this.rbAM.Name = "rbAM";
			this.rbAM.Size = new System.Drawing.Size(40, 25);
			this.rbAM.TabIndex = 42;
			this.rbAM.Text = "AM";
			this.rbAM.CheckedChanged += new System.EventHandler(this.rbAM_CheckedChanged);
			// 
			// tbCancel
			// 
			this.tbCancel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tbCancel.Location = new System.Drawing.Point(115, 271);
			this.tbCancel.Name = "tbCancel";
			this.tbCancel.Size = new System.Drawing.Size(50, 54);
			this.tbCancel.TabIndex = 41;
			this.tbCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tbOk
			// 
			this.tbOk.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tbOk.Location = new System.Drawing.Point(60, 271);
			this.tbOk.Name = "tbOk";
			this.tbOk.Size = new System.Drawing.Size(50, 54);
			this.tbOk.TabIndex = 40;
			this.tbOk.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb0
			// 
			this.tb0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb0.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb0.Location = new System.Drawing.Point(60, 212);
			this.tb0.Name = "tb0";
			this.tb0.Size = new System.Drawing.Size(50, 54);
			this.tb0.TabIndex = 39;
			this.tb0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb9
			// 
			this.tb9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb9.Location = new System.Drawing.Point(115, 153);
			this.tb9.Name = "tb9";
			this.tb9.Size = new System.Drawing.Size(50, 54);
			this.tb9.TabIndex = 38;
			this.tb9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb8
			// 
			this.tb8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb8.Location = new System.Drawing.Point(60, 153);
			this.tb8.Name = "tb8";
			this.tb8.Size = new System.Drawing.Size(50, 54);
			this.tb8.TabIndex = 37;
			this.tb8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb7
			// 
			this.tb7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb7.Location = new System.Drawing.Point(5, 153);
			this.tb7.Name = "tb7";
			this.tb7.Size = new System.Drawing.Size(50, 54);
			this.tb7.TabIndex = 36;
			this.tb7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb6
			// 
			this.tb6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb6.Location = new System.Drawing.Point(115, 94);
			this.tb6.Name = "tb6";
			this.tb6.Size = new System.Drawing.Size(50, 54);
			this.tb6.TabIndex = 35;
			this.tb6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb5
			// 
			this.tb5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb5.Location = new System.Drawing.Point(60, 94);
			this.tb5.Name = "tb5";
			this.tb5.Size = new System.Drawing.Size(50, 54);
			this.tb5.TabIndex = 34;
			this.tb5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb4
			// 
			this.tb4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb4.Location = new System.Drawing.Point(5, 94);
			this.tb4.Name = "tb4";
			this.tb4.Size = new System.Drawing.Size(50, 54);
			this.tb4.TabIndex = 33;
			this.tb4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb3
			// 
			this.tb3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb3.Location = new System.Drawing.Point(115, 34);
			this.tb3.Name = "tb3";
			this.tb3.Size = new System.Drawing.Size(50, 54);
			this.tb3.TabIndex = 32;
			this.tb3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb2
			// 
			this.tb2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb2.Location = new System.Drawing.Point(60, 34);
			this.tb2.Name = "tb2";
			this.tb2.Size = new System.Drawing.Size(50, 54);
			this.tb2.TabIndex = 31;
			this.tb2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tb1
			// 
			this.tb1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tb1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.tb1.Location = new System.Drawing.Point(5, 34);
			this.tb1.Name = "tb1";
			this.tb1.Size = new System.Drawing.Size(50, 54);
			this.tb1.TabIndex = 30;
			this.tb1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timeEdit1
			// 
			this.timeEdit1.EditValue = new System.DateTime(2006, 2, 23, 0, 0, 0, 0);
			this.timeEdit1.Location = new System.Drawing.Point(5, 9);
			this.timeEdit1.Name = "timeEdit1";
			this.timeEdit1.Properties.Mask.EditMask = "00:00:00";
			this.timeEdit1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
			this.timeEdit1.Properties.Mask.PlaceHolder = '0';
			this.timeEdit1.Size = new System.Drawing.Size(54, 20);
			this.timeEdit1.TabIndex = 24;
			// 
			// TouchEditorButtonForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(205, 350);
			this.Controls.Add(this.popupContainerControl2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "TouchEditorButtonForm";
			this.Text = "Touch Editor";
			((System.ComponentModel.ISupportInitialize)(this.popupContainerControl2)).EndInit();
			this.popupContainerControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.timeEdit1.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// The getter normalizes and stores the offset each time it is read: 2 becomes 3 and 5
		/// becomes 6, skipping the colons, and 8 becomes 0, wrapping from the last seconds digit to
		/// the first hour digit. Because simpleButton7_Click sets the value and then rereads it, an
		/// advance from 1 to 2 reads back as 3.
		/// </summary>
		public int LastSelection
		{
			get
			{
				if ((_LastSelection == 2) || (_LastSelection == 5))
				{
					_LastSelection = _LastSelection + 1;
				}
				else if (_LastSelection == 8)
				{
					_LastSelection = 0;
				}
				return _LastSelection;
			}
			set
			{
				_LastSelection = value;
			}
		}

		/// <summary>
		/// Overwrites the character at the caret with the pressed digit, but only when the digit
		/// keeps that field in range; a refused digit leaves the text and offset unchanged. In both
		/// cases the value is reassigned, focus returns to timeEdit1 and one character at the
		/// resulting offset is selected.
		/// </summary>
		private void simpleButton7_Click(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// zahl, welche geklickt wurde

			try
			{
				string strTime = string.Empty;

				// Hours are 12-hour here, so the text is rebuilt with its AM/PM suffix before
				// parsing.
				if (System.Globalization.CultureInfo.CurrentCulture.LCID == 1033)	// American
				{
					timeEdit1.Properties.HourFormat = DevExpress.XtraEditors.Controls.HourFormat.Hour12;

					if (timeEdit1.EditValue != null)
					{
						try
						{
							// Under en-US the long time pattern gives text such as "9:05:30 PM",
							// without a leading zero on the hour.
							strTime = System.Convert.ToString(((DateTime)timeEdit1.EditValue).ToLongTimeString());	// aktuellen EditValue auslesen
						}
						catch (Exception ex)
						{
							strTime = "00:00:00 AM";
							SimpleTrace.Error(ex.ToString());
						}
					}
					else
					{
						strTime = "00:00:00 AM";
					}

					// mit PM/AM arbeiten
					string strAMPM = strTime.Substring(strTime.Length - 2, 2);			

					// falls 1 Stelle Stunden, wird vorne eine 0 angehängt, und die führende 0 entfernt
					if (strTime.IndexOf(":") == 1)
					{
						// Example: "9:05:30 PM" becomes "09:05:30 PM". The suffix was already
						// taken from the last two characters, and the next line cuts the text to
						// "09:05:30".
						strTime = strTime.Insert(0, "0");
					}
					strTime = strTime.Substring(0, 8);
			
					// Passing SelectionStart through the property's getter turns a caret on a
					// colon into the next digit slot.
					LastSelection = timeEdit1.SelectionStart;	// derzeit ausgewählter Versatz auslesen

					// einzufügendes Zeichen
					string input = ((Control)sender).Text;

					// restlicher code wieder identisch

					// Beginn Stunden
					if (LastSelection <= 2)
					{
						// erste Selektion
						if (LastSelection == 0)
						{
							// wenn erste Stelle < 1 beliebiges Zeichen
							if (Convert.ToInt32(input) < 1)
							{
								// Zeichen einfügen
								strTime = strTime.Insert(LastSelection, input);
								// altes Zeichen löschen
								strTime = strTime.Remove(LastSelection + 1, 1);
								// Selektion um eines erhöhen
								LastSelection = LastSelection + 1;
							} 
							// wenn erste Stelle gleich 1 ist, zweite aber max 2
							else if ((Convert.ToInt32(input) == 1) && (Convert.ToInt32(strTime.Substring(1, 1)) <= 2))
							{
								// First hour digit: 0 is always accepted, and 1 only if the
								// current second digit is 0–2, so 1 over "09" is refused; 2–9 are
								// always refused.
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
						}
							// zweite Selektion
						else
						{
							// wenn erste Stellt 0, dann Input nur größer 0
							if ((Convert.ToInt32(strTime.Substring(0, 1)) == 0) && (Convert.ToInt32(input) > 0))
							{
								// Second hour digit: after 0 it must be 1–9 and after 1 it must be
								// 0–2, keeping the hour within 01–12.
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
								// wenn erste Stelle gleich 1, dann second stelle <= 2
							else if ((Convert.ToInt32(strTime.Substring(0, 1)) == 1) && (Convert.ToInt32(input) <= 2))
							{
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
								
						}
					}
					// Ende Stunden
					// Beginn Minuten
					else if (LastSelection <= 4 && LastSelection > 2)
					{
						// erste Stelle Selektion <= 5
						if (LastSelection == 3)
						{
							// Tens of minutes at offset 3 accept 0–5; units at offset 4 accept any
							// digit.
							if (Convert.ToInt32(input) <= 5)
							{
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
						} 
						else
						{
							strTime = strTime.Insert(LastSelection, input);
							strTime = strTime.Remove(LastSelection + 1, 1);
							LastSelection = LastSelection + 1;
						}
					}
					// Ende Minuten
					// Beginn Sekunden
					else if (LastSelection > 5)
					{
						// erste Stelle Selektion <= 5
						if (LastSelection == 6)
						{
							// Seconds follow the minute rule: offset 6 accepts 0–5, and offset 7
							// accepts any digit.
							if (Convert.ToInt32(input) <= 5)
							{
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
						} 
						else
						{
							strTime = strTime.Insert(LastSelection, input);
							strTime = strTime.Remove(LastSelection + 1, 1);
							LastSelection = LastSelection + 1;
						}
					}
					// Ende Sekunden
					timeEdit1.EditValue = Convert.ToDateTime(strTime + " " + strAMPM);
				}
				else
				{
					// 24-hour branch: the text is not truncated, and the rules below keep the hour
					// within 00–23.
					if (timeEdit1.EditValue != null)
					{
						strTime = System.Convert.ToString(((DateTime)timeEdit1.EditValue).ToLongTimeString());	// aktuellen EditValue auslesen
					}
					else
					{
						strTime = "00:00:00";
					}
					// Pads a one-digit hour so every slot has a fixed offset.
					if (strTime.IndexOf(":") == 1)
					{
						strTime = strTime.Insert(0, "0");
					}

					LastSelection = timeEdit1.SelectionStart;	// derzeit ausgewählter Versatz auslesen


					// einzufügendes Zeichen
					string input = ((Control)sender).Text;

					// Beginn Stunden
					if (LastSelection <= 2)
					{
						// erste Selektion
						if (LastSelection == 0)
						{
							// wenn erste Stelle < 2 beliebiges Zeichen
							if (Convert.ToInt32(input) < 2)
							{
								// Zeichen einfügen
								strTime = strTime.Insert(LastSelection, input);
								// altes Zeichen löschen
								strTime = strTime.Remove(LastSelection + 1, 1);
								// Selektion um eines erhöhen
								LastSelection = LastSelection + 1;
							} 
							// wenn erste Stelle gleich 2 ist, zweite aber max 3
							else if ((Convert.ToInt32(input) == 2) && (Convert.ToInt32(strTime.Substring(1, 1)) <= 3))
							{
								// First hour digit: 0 and 1 are always accepted, and 2 only if the
								// current second digit is 0–3, so typing 2 over "19" is refused.
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
						}
						// zweite Selektion
						else
						{
							// wenn erste Stelle <= 1, dann Input beliebig
							if (Convert.ToInt32(strTime.Substring(0, 1)) <= 1)
							{
								// Second hour digit: any digit after 0 or 1, but only 0–3 after 2.
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
							// wenn erste Stelle gleich 2, dann second stelle <= 3
							else if ((Convert.ToInt32(strTime.Substring(0, 1)) == 2) && (Convert.ToInt32(input) <= 3))
							{
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
				
						}
					}
					// Ende Stunden
					// Beginn Minuten
					else if (LastSelection <= 4 && LastSelection > 2)
					{
						// erste Stelle Selektion <= 5
						if (LastSelection == 3)
						{
							// Same minute and second limits as the 12-hour branch.
							if (Convert.ToInt32(input) <= 5)
							{
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
						} 
						else
						{
							strTime = strTime.Insert(LastSelection, input);
							strTime = strTime.Remove(LastSelection + 1, 1);
							LastSelection = LastSelection + 1;
						}
					}
						// Ende Minuten
					// Beginn Sekunden
					else if (LastSelection > 5)
					{
						// erste Stelle Selektion <= 5
						if (LastSelection == 6)
						{
							if (Convert.ToInt32(input) <= 5)
							{
								strTime = strTime.Insert(LastSelection, input);
								strTime = strTime.Remove(LastSelection + 1, 1);
								LastSelection = LastSelection + 1;
							}
						} 
						else
						{
							strTime = strTime.Insert(LastSelection, input);
							strTime = strTime.Remove(LastSelection + 1, 1);
							LastSelection = LastSelection + 1;
						}
					}
					// Ende Sekunden

					timeEdit1.EditValue = Convert.ToDateTime(strTime);
				}
				 
				// Reading LastSelection here applies the wrap, so after the last seconds digit
				// (offset 7 advanced to 8) the caret returns to offset 0.
				_SelectionStart = LastSelection;	// Position merken
				timeEdit1.Focus();
				timeEdit1.SelectionStart = LastSelection;
				timeEdit1.SelectionLength = 1;
			}
			catch (Exception ex)
			{
				// Any parse or conversion error is logged and swallowed, and the editor keeps its
				// last assigned value.
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Copies the local value back to the TouchNumber and focuses it; nothing here closes the
		/// form.
		/// </summary>
		private void sbOk_Click(object sender, System.EventArgs e)
		{
			if (System.Globalization.CultureInfo.CurrentCulture.LCID == 1033)
			{
				// Under en-US the AM/PM radio decides the half of the day, overriding the suffix
				// in the edited text. The cast needs a non-null DateTime EditValue.
				_tn.timeEdit1.EditValue = ConvertRespectingAM_PM((DateTime)timeEdit1.EditValue, rbAM.Checked);
			}
			else
			{
				_tn.timeEdit1.EditValue = timeEdit1.EditValue;
			}
			_tn.Focus();
		}

		/// <summary>
		/// Formats dtValue as a long time string, swaps the AM/PM marker to match bAM and parses it
		/// back. Example: 03:15:00 with bAM false gives "3:15:00 AM", then "3:15:00 PM", then
		/// 15:15:00. Parsing a time-only string gives that time on the current date, so dtValue's
		/// date is not kept.
		/// </summary>
		private DateTime ConvertRespectingAM_PM(DateTime dtValue, bool bAM)
		{
			// intern mit AM/PM arbeiten, weil Eingabemaske auf 24h läuft, aber AM etc auch eingegeben werden kann!
			// wert uebergeben zB 10:00:48 PM oder 10:00:48 AM
			string strNewValue = string.Empty;
			try
			{
				strNewValue = System.Convert.ToString(dtValue.ToLongTimeString());	// aktuellen EditValue auslesen like 10:00:48 PM or 10:00:48 AM
			}
			catch(Exception ex)
			{
				// The fallback text keeps the chosen half of the day, so the parse below still
				// succeeds.
				if (bAM)
				{
					strNewValue = "00:00:00 AM";
				}
				else
				{
					strNewValue = "00:00:00 PM";
				}
				SimpleTrace.Error(ex.ToString());
			}

			// Replace changes nothing if the marker is absent, so a long time string without AM/PM
			// passes through unchanged.
			if (bAM)
			{
				strNewValue = strNewValue.Replace("PM", "AM");
			}
			else
			{
				strNewValue = strNewValue.Replace("AM", "PM");
			}
			return Convert.ToDateTime(strNewValue);
		}

		/// <summary>
		/// Resets only the local editor to the snapshot; the TouchNumber's own value is not touched
		/// here, so anything an earlier OK wrote stays.
		/// </summary>
		private void sbCancel_Click(object sender, System.EventArgs e)
		{
			this.timeEdit1.EditValue = _OldValue;
			_tn.Focus();
		}

		private void timeEdit1_EditValueChanged(object sender, System.EventArgs e)
		{
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The AM/PM choice takes effect only when sbOk_Click reads rbAM.Checked.
		/// </summary>
		private void rbAM_CheckedChanged(object sender, System.EventArgs e)
		{
		}

	}
}
