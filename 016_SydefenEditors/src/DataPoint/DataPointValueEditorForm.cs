/*
 * Holds the fields and setup for an editor control that shows one tab page per kind of data point
 * value, each with its own input controls. The constructor runs InitializeComponent, then hooks
 * the mouse wheel on the tab control so scrolling moves between pages. It also adds the panels and
 * all 21 tab pages to a shared components container. Dispose relies on that container to dispose
 * them. Further state lives in private flags and in public fields that start unset and are left
 * for other code to fill.
 */
using OpcLabs.EasyOpc.DataAccess;
using DevExpress.Data;
using DevExpress.XtraEditors;
using Sydefen.Definitions.DataPoint;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Sydefen.Editors.DataPoint
{
	/// <summary>
	/// Summary description for DataPointValueEditorForm.
	/// </summary>
	public partial class DataPointValueEditorForm : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// None of these fields has an initializer, so each is null until assigned; the constructor
		/// reads tabControll only after InitializeComponent has run.
		/// </summary>
		private DevExpress.XtraEditors.PanelControl panel1;
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		private DevExpress.XtraTab.XtraTabPage tabBoolean;
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private DevExpress.XtraEditors.GroupControl groupBox4;
		private DevExpress.XtraEditors.GroupControl groupBox5;
		private DevExpress.XtraEditors.GroupControl groupBox6;
		private DevExpress.XtraEditors.GroupControl groupBox7;
		private DevExpress.XtraEditors.GroupControl groupBox8;
		private DevExpress.XtraEditors.GroupControl groupBox9;
		private DevExpress.XtraEditors.GroupControl groupBox10;
		private DevExpress.XtraEditors.GroupControl groupBox11;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.GroupControl groupBox12;
		private DevExpress.XtraEditors.LabelControl label4;
		private DevExpress.XtraEditors.LabelControl label5;
		private DevExpress.XtraEditors.LabelControl label6;
		private DevExpress.XtraEditors.GroupControl groupBox13;
		private DevExpress.XtraEditors.GroupControl groupBox14;
		private DevExpress.XtraEditors.GroupControl groupBox15;
		private DevExpress.XtraEditors.GroupControl groupBox16;
		private DevExpress.XtraEditors.GroupControl groupBox17;
		private System.Windows.Forms.RadioButton boolRadioOff;
		private System.Windows.Forms.RadioButton boolRadioOn;
		private System.Windows.Forms.RadioButton bit1CtrlFreeOn;
		private System.Windows.Forms.RadioButton bit1CtrlFreeOff;
		private System.Windows.Forms.RadioButton bit1CtrlCtrlOff;
		private System.Windows.Forms.RadioButton bit1CtrlCtrlOn;
		private System.Windows.Forms.RadioButton bit3CtrlRadioUp;
		private System.Windows.Forms.RadioButton bit3CtrlRadioDown;
		private System.Windows.Forms.TrackBar bit8UnsignedTrackBar;
		/// <summary>
		/// This set of status checkboxes uses the WinForms CheckBox type, while the statusCheckbox
		/// fields further down use the DevExpress CheckEdit type.
		/// </summary>
		private System.Windows.Forms.CheckBox xxstatusCheckboxA;
		private System.Windows.Forms.CheckBox xxstatusCheckboxB;
		private System.Windows.Forms.CheckBox xxstatusCheckboxC;
		private System.Windows.Forms.CheckBox xxstatusCheckboxD;
		private System.Windows.Forms.CheckBox xxstatusCheckboxE;
		private System.Windows.Forms.RadioButton statusRadioModus0;
		private System.Windows.Forms.RadioButton statusRadioModus1;
		private System.Windows.Forms.RadioButton statusRadioModus2;
		private DevExpress.XtraEditors.TextEdit octet2FloatText;
		private DevExpress.XtraEditors.ComboBoxEdit timeComboWeekday;
		private DevExpress.XtraEditors.SpinEdit bit3CtrlSpin;
		private DevExpress.XtraEditors.SpinEdit bit8UnsignedSpin;
		private DevExpress.XtraEditors.SpinEdit bit8SignedSpin;
		private DevExpress.XtraEditors.SpinEdit octet2UnsignedSpin;
		private System.Windows.Forms.TrackBar octet2UnsignedTrackBar;
		private DevExpress.XtraEditors.SpinEdit octet2SignedSpin;
		private System.Windows.Forms.TrackBar octet2SignedTrackBar;
		private DevExpress.XtraEditors.SpinEdit timeHoursSpin;
		private DevExpress.XtraEditors.SpinEdit timeMinutesSpin;
		private DevExpress.XtraEditors.SpinEdit timeSecondsSpin;
		private DevExpress.XtraEditors.SpinEdit dateYearSpin;
		private DevExpress.XtraEditors.SpinEdit dateMonthSpin;
		private DevExpress.XtraEditors.SpinEdit dateDaySpin;
		private DevExpress.XtraEditors.SpinEdit octet4UnsignedSpin;
		private DevExpress.XtraEditors.TextEdit octet4FloatText;
		private DevExpress.XtraEditors.SpinEdit accessCode1Spin;
		private DevExpress.XtraEditors.SpinEdit accessCode2Spin;
		private DevExpress.XtraEditors.SpinEdit accessCode3Spin;
		private DevExpress.XtraEditors.SpinEdit accessCode4Spin;
		private DevExpress.XtraEditors.SpinEdit accessCode5Spin;
		private DevExpress.XtraEditors.SpinEdit accessCode6Spin;
		private DevExpress.XtraEditors.CheckEdit accessErrorCheckbox;
		private DevExpress.XtraEditors.CheckEdit accessPermissionCheckbox;
		private DevExpress.XtraEditors.CheckEdit accessDirectionCheckbox;
		private DevExpress.XtraEditors.CheckEdit accessEncryptionCheckbox;
		private DevExpress.XtraEditors.TextEdit stringText;
		private DevExpress.XtraTab.XtraTabPage tab1BitCtrl;
		private DevExpress.XtraTab.XtraTabPage tab3BitCtrl;
		private DevExpress.XtraTab.XtraTabPage tab8BitUnsigned;
		private DevExpress.XtraTab.XtraTabPage tab8BitSigned;
		private DevExpress.XtraTab.XtraTabPage tab2OctetUnsigned;
		private DevExpress.XtraTab.XtraTabPage tab2OctetSigned;
		private DevExpress.XtraTab.XtraTabPage tabStatus;
		private DevExpress.XtraTab.XtraTabPage tab2OctetFloat;
		private DevExpress.XtraTab.XtraTabPage tabTime;
		private DevExpress.XtraTab.XtraTabPage tabDate;
		private DevExpress.XtraTab.XtraTabPage tab4OctetUnsigned;
		private DevExpress.XtraTab.XtraTabPage tab4OctetSigned;
		private DevExpress.XtraTab.XtraTabPage tab4OctetFloat;
		private DevExpress.XtraTab.XtraTabPage tabAccess;
		private DevExpress.XtraTab.XtraTabPage tabString;
		private System.Windows.Forms.TrackBar bit8SignedTrackBar;
		private DevExpress.XtraTab.XtraTabControl tabControll;
		private DevExpress.XtraEditors.SpinEdit octet4SignedSpin;
		private DevExpress.XtraEditors.TextEdit GroupAddrEdit;
		private System.Windows.Forms.RadioButton radioSend;
		private System.Windows.Forms.RadioButton radioAnswer;
		private DevExpress.XtraEditors.SimpleButton simpleButton2;
		private DevExpress.XtraEditors.LabelControl lbValSend;
		private DevExpress.XtraEditors.LabelControl lbValToBus;
		private DevExpress.XtraTab.XtraTabPage tab3x16BitFloat;
		private DevExpress.XtraEditors.LabelControl lblComfort;
		private DevExpress.XtraEditors.LabelControl lblStandby;
		private DevExpress.XtraEditors.LabelControl lblEconomy;
		private DevExpress.XtraEditors.TextEdit txtComfort;
		private DevExpress.XtraEditors.TextEdit txtStandby;
		private DevExpress.XtraEditors.TextEdit txtEconomy;
		private System.Windows.Forms.RadioButton bit3CtrlRadioStop;
		private DevExpress.XtraTab.XtraTabPage tabStringExtended;
		private DevExpress.XtraTab.XtraTabPage tabByteArray;
		private DevExpress.XtraEditors.GroupControl groupBox18;
		private DevExpress.XtraEditors.TextEdit stringExtText;
		private DevExpress.XtraEditors.LabelControl label7;
		private DevExpress.XtraEditors.GroupControl gpByteArray;
		private DevExpress.XtraEditors.TextEdit byteArrayTextRepr;
		private DevExpress.XtraTab.XtraTabPage tab8OctetSigned;
		private DevExpress.XtraEditors.GroupControl groupBox19;
		private DevExpress.XtraEditors.SpinEdit spinEditOctet8Signed;
		private DevExpress.XtraEditors.LabelControl lValue;
		private DevExpress.XtraEditors.LabelControl lPercent;
		private DevExpress.XtraEditors.SpinEdit bit8UnsignedSpinPercent;
		private DevExpress.XtraEditors.PanelControl pCenter;
		private DevExpress.XtraTab.XtraTabPage tabPrioritisedSceneControl;
		private DevExpress.XtraEditors.GroupControl groupBoxPSC;
		private DevExpress.XtraEditors.SpinEdit spinEditPSCSceneLevel;
		private DevExpress.XtraEditors.SpinEdit spinEditPSCPriorityLevel;
		private DevExpress.XtraEditors.CheckEdit checkEditPSCEnablePriority;
		private DevExpress.XtraEditors.LabelControl lPSCIgnorePriority;
		private DevExpress.XtraEditors.LabelControl lPSCPriority;
		private DevExpress.XtraEditors.LabelControl lPSCSceneLevel;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraEditors.RadioGroup rdGrpOnOff;
		private DevExpress.XtraEditors.RadioGroup rdGrpBitControlled;
		private DevExpress.XtraEditors.GroupControl groupControl3;
		private DevExpress.XtraEditors.RadioGroup rdGroup3BitControlled;
		private DevExpress.XtraEditors.CheckEdit statusCheckboxC;
		private DevExpress.XtraEditors.CheckEdit statusCheckboxD;
		private DevExpress.XtraEditors.CheckEdit statusCheckboxE;
		private DevExpress.XtraEditors.CheckEdit statusCheckboxB;
		private DevExpress.XtraEditors.CheckEdit statusCheckboxA;
		private DevExpress.XtraEditors.RadioGroup rdGrpStatusWithMode;
		private DevExpress.XtraEditors.CheckEdit chkStop;
		private DevExpress.XtraEditors.CheckEdit chkNoValue;

		/// <summary>
		/// A field initializer runs before the constructor body, so the container already exists
		/// when the constructor adds to it.
		/// </summary>
		private System.ComponentModel.Container components = new System.ComponentModel.Container();

		public DataPointValueEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This must come after InitializeComponent; subscribing while tabControll is still
			// null would throw a NullReferenceException.
			tabControll.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.tabControll_MouseWheel);

			// Everything added here is disposed together with the container in Dispose(true). Each
			// declared tab page field is in this list, so removing a line leaves that page out of
			// the container's disposal.
			components.Add(panel1);
			components.Add(pCenter);
			components.Add(tabBoolean);
			components.Add(tab1BitCtrl);
			components.Add(tab3BitCtrl);
			components.Add(tab8BitUnsigned);
			components.Add(tab8BitSigned);
			components.Add(tabStatus);
			components.Add(tab2OctetUnsigned);
			components.Add(tab2OctetSigned);
			components.Add(tab2OctetFloat);
			components.Add(tabTime);
			components.Add(tabDate);
			components.Add(tab4OctetUnsigned);
			components.Add(tab4OctetSigned);
			components.Add(tab4OctetFloat);
			components.Add(tabAccess);
			components.Add(tabString);
			components.Add(tab8OctetSigned);
			components.Add(tab3x16BitFloat);
			components.Add(tabPrioritisedSceneControl);
			components.Add(tabStringExtended);
            components.Add(tabByteArray);
        }

		#region Variables
		/// <summary>
		/// Both flags start false.
		/// </summary>
		private bool _Updating = false;
		private bool _SendingEnabled = false;

		/// <summary>
		/// These public fields start null (Canceled starts false), so any code that reads them has
		/// to allow for their not having been assigned yet.
		/// </summary>
		public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit = null;

		public System.Windows.Forms.Form FormHandle = null;

		public bool Canceled;

		/// <summary>
		/// Both references start null until something assigns them.
		/// </summary>
		private DataPointDataEdit _DPEdit = null;
		private DataPointValue _OldDataPointValue = null;
		#endregion

		/// <summary>
		/// Scrolling the wheel down steps to the next page, and scrolling it up steps to the
		/// previous one. For example, on page 3 a Delta of -120 selects page 4 and a Delta of 120
		/// selects page 2.
		/// </summary>
		private void tabControll_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A Delta of exactly 0 falls into the else branch and moves back one page. The new
			// index is not range-checked here, so stepping past the first or last page is left to
			// the tab control's own handling of SelectedTabPageIndex.
			if (e.Delta < 0)
				tabControll.SelectedTabPageIndex++;
			else
				tabControll.SelectedTabPageIndex--;
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed objects are released only when disposing is true. A call with false skips
			// the container, because the objects it holds may already have been finalized.
			if(disposing)
			{
				// components is assigned in its field initializer, so this check matters only if
				// it has since been set to null.
				if(components != null)
				{
					// Disposing the container disposes every component added to it in the
					// constructor, including the panels and the tab pages.
					components.Dispose();
				}
			}
			// The base class is called in both branches so that it can release its own resources,
			// whether or not the container was disposed.
			base.Dispose( disposing );
		}
		#endregion

		#region Declarations
		/// <summary>
		/// Each of these flags is given an explicit initial value of false, which matches the
		/// default the runtime assigns to a bool field.
		/// </summary>
		private bool isValue = false;
		private bool SpinValue = false;
		private bool SpinPercent = false;
		private bool ScrollTrackBar = false;
		#endregion
	}
}
