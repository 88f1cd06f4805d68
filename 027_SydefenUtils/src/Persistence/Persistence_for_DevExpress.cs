/*
 * Saves and restores the size and location of DevExpress forms and the width and sort state of
 * TreeList columns under a caller-given id. The public Persist methods copy control state into the
 * ColumnSettings and DialogSettings holders and hand them to PersistenceUtils for storage. The
 * Apply methods fetch those holders back by the same id and write them onto the controls. Column
 * entries are keyed by absolute column index, so restoring assumes the TreeList has the same
 * column set as when it was saved.
 */
using System;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;

using DevExpress.XtraTreeList.Columns;

namespace Sydefen.Utils.Persistence
{
	#region ColumnSettings

	/// <summary>
	/// One TreeList column's saved state; every value is a plain int, so the sort order is kept as
	/// its enum's underlying number.
	/// </summary>
	class ColumnSettings
	{
		#region DevExpress Related

		private int _ColAutoID;
		private int _ColWidth;
		private int _ColSortID;
		private int _ColSortOrder;

		public int ColAutoID
		{
			get { return _ColAutoID; }
			set { _ColAutoID = value; }
		}

		public int ColWidth
		{
			get { return _ColWidth; }
			set { _ColWidth = value; }
		}

		public int ColSortID
		{
			get { return _ColSortID; }
			set { _ColSortID = value; }
		}

		public int ColSortOrder
		{
			get { return _ColSortOrder; }
			set { _ColSortOrder = value; }
		}
		#endregion
	}
	#endregion

	#region DialogSettings

	/// <summary>
	/// A form's saved size and location, plus the id it is stored under; ID starts as an empty
	/// string.
	/// </summary>
	class DialogSettings
	{

		#region other Members

		private Size _Size;
		private Point _Location;

		public Size Size

		{
			get { return _Size; }
			set { _Size = value; }
		}

		public Point Location
		{
			get { return _Location; }
			set { _Location = value; }
		}

		public String ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		private String _ID = String.Empty;

		#endregion
	}
	#endregion

	public static class DevExpressPersistenceHelper
  {
    #region Static Properties

    public static string PathToDialogSettingsStore
    {
      // Null or empty values are ignored, so the store path set earlier stays in effect.
      set
      {
        if (!String.IsNullOrEmpty(value))
        {
          PersistenceUtils._PathToDialogSettingsStore = value;
        }
      }
    }

    #endregion

    #region Static Methods

    // --- load Dialog (size) ---
    public static void ApplyDialogSettingsFromPersistence(string id, XtraForm dlg)
		{
			DialogSettings dlgSetting = PersistenceUtils.GetDialogSettings(id);
			// With no stored settings for this id, the form keeps its current size and location.
			if (dlgSetting != null)
			{
				dlg.Size = dlgSetting.Size;
				dlg.Location = dlgSetting.Location;
			}
		}

		// --- load column settings (width / sort) ---
		public static void ApplyColumnSettingsFromPersistence(string id, TreeList treelist)
		{
			ColumnSettings[] sett = PersistenceUtils.GetColumnSettings(id);
			if (sett != null)
			{
				foreach (ColumnSettings setting in sett)
				{
					// ColAutoID came from AbsoluteIndex when saving, so it indexes straight back
					// into Columns.
					treelist.Columns[setting.ColAutoID].Width = setting.ColWidth;
					treelist.Columns[setting.ColAutoID].SortIndex = setting.ColSortID;
					// Reverses the Convert.ToInt32 in TransformToColumnSettings by casting the
					// stored number back to the enum.
					treelist.Columns[setting.ColAutoID].SortOrder = (System.Windows.Forms.SortOrder)setting.ColSortOrder;
				}
			}
			// Runs even when nothing was found for the id.
			treelist.Refresh();
		}

		// --- save Dialog (size) ---
		public static void PersistDialog(string id, XtraForm dlg)
		{
			DialogSettings setting = TransformToDialogSettings(id, dlg);
			// The id travels inside the DialogSettings, whereas the column path passes it
			// separately.
			PersistenceUtils.PersistDialog(setting);
		}

		// --- save column settings (width / sort) ---
		public static void PersistGridControl(string id, TreeList treelist)
		{
			ColumnSettings[] setting = TransformToColumnSettings(id, treelist);
			PersistenceUtils.PersistColumnData(id, setting);
		}

		#region other Methods

		private static ColumnSettings[] 
      TransformToColumnSettings(string id, TreeList treelist)
		{
			// The array is sized to the column count, and i fills it in enumeration order.
			ColumnSettings[] colSettings = new ColumnSettings[treelist.Columns.Count];
			int i = 0;
			foreach (TreeListColumn cd in treelist.Columns)
			{
				ColumnSettings colSetting = new ColumnSettings();
				colSetting.ColAutoID = cd.AbsoluteIndex;
				// These trace lines are written only when the persistence switch is at verbose
				// level.
				System.Diagnostics.Debug.WriteLineIf(Settings_Persistence.DiagSwitch.TraceVerbose, "Col " + i + ": Width " + cd.Width);
				colSetting.ColWidth = cd.Width;
				System.Diagnostics.Debug.WriteLineIf(Settings_Persistence.DiagSwitch.TraceVerbose, "Col " + i + ": SortIndex " + cd.SortIndex);
				colSetting.ColSortID = cd.SortIndex;
				System.Diagnostics.Debug.WriteLineIf(Settings_Persistence.DiagSwitch.TraceVerbose, "Col " + i + ": SortOrder " + cd.SortOrder.ToString());
				colSetting.ColSortOrder = Convert.ToInt32(cd.SortOrder);
				colSettings[i] = colSetting;
				i++;
			}
			return colSettings;
		}

    private static DialogSettings
      TransformToDialogSettings(string id, XtraForm dlg)
		{
			DialogSettings dlgSettings = new DialogSettings();
			dlgSettings.ID = id;
      System.Diagnostics.Debug.WriteLineIf(Settings_Persistence.DiagSwitch.TraceVerbose, "Size " + dlg.Size.ToString());
			dlgSettings.Size = dlg.Size;
      System.Diagnostics.Debug.WriteLineIf(Settings_Persistence.DiagSwitch.TraceVerbose, "Location " + dlg.Location.ToString());
			dlgSettings.Location = dlg.Location;
			return dlgSettings;
		}
		#endregion

    #endregion
	}
}
