/*
 * Shows general editor settings and collects the user's edits to them. SetPageValues reads each
 * value from a hashtable keyed by path-like strings into its control, and sets _InternalChange for
 * the whole load. That flag stops the change handlers from recording the load itself as an edit.
 * After loading, every handler writes the control's current value into _ValueChanges under the key
 * the loader read it from, and GetPageChanges hands that table out. Folder paths can only be
 * changed through a folder dialog, and the backup checkbox also raises OnApply at once.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using DevExpress.XtraEditors;		
using Sydefen.UI;

using Sydefen.UI.Resources;
using Sydefen.Definitions;

namespace Sydefen.Editor.UI.ProgramSettings
{
	using Sydefen.Definitions.Settings;

	public partial class CommonSettingsPage : DevExpress.XtraEditors.XtraUserControl, IConfigurationSettingsPage
	{
		/// <summary>
		/// Starts as the instance built in the constructor, and the UIFacade setter can replace it.
		/// </summary>
		private IUIFacade _UIFacade;
		/// <summary>
		/// True only while SetPageValues runs; each value-changed handler checks it so that
		/// assignments made in code are not taken as user edits.
		/// </summary>
		private bool _InternalChange;
		/// <summary>
		/// Maps a setting key to its latest edited value; editing the same setting again overwrites
		/// its entry, so each key appears at most once.
		/// </summary>
		private Hashtable _ValueChanges = new Hashtable();

		public CommonSettingsPage()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
			_UIFacade = new UIFacadeImpl();
			_UIFacade.ParentForm = base.ParentForm;
		}

		public IUIFacade UIFacade 
		{
			set{_UIFacade = value;}
		}

		#region IConfigurationSettingsPage Member
		public Control GetControl()
		{
			return this;
		}

		public string GetTitle()
		{
			// The group caption is set from localized resources by ApplyResources in
			// InitializeComponent, so the title follows the UI language.
			return groupControl1.Text;
		}

		public event ApplyDelegate OnApply;

		public void SetPageValues(Hashtable htValues)
		{
			// Must be set before any control is assigned, because each assignment raises
			// CheckedChanged or EditValueChanged.
			_InternalChange = true;
			// Drops edits left over from an earlier load, so the changes always refer to the
			// values just loaded.
			_ValueChanges.Clear();
			#region CenterBrushEditor
			// Each setting has its own try block, so a missing key or a wrong type skips only that
			// control. For example, a missing bool key makes the Hashtable indexer return null,
			// and unboxing null throws a NullReferenceException, which is logged.
			try
			{
				spinMarginBottom.EditValue = htValues["UseInterface/EditorPopupContainerBottomMargin"];
				spinMarginRight.EditValue = htValues["UseInterface/EditorPopupContainerRightMargin"];
			}
			catch( Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString() );
			}
			#endregion
			#region Makro-Pfad
			try
			{
				// With "as string", a value that is not a string gives null instead of throwing.
				this.buttonEditMakroPath.Text = htValues["UserInterface/MakroPath"] as string;
			}
			catch( Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString() );
			}
			#endregion
			#region Projekt-Pfad
			try
			{
				this.buttonEditProjectPath.Text = htValues["Project/DefaultPath"] as string;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
			}
			#endregion
			#region Scada Komponentenpfad
			try
			{
				this.buttonEditScadaCompPath.Text = htValues["UserInterface/ScadaCompPath"] as string;
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
			}
			#endregion
			#region CenterBrushEditor
			try
			{
				// The cast needs a boxed bool; a stored int such as 1 would throw
				// InvalidCastException and leave the checkbox unchanged.
				chkEdit4k.Checked = (bool)htValues["UserInterface/CenterBrushEditor"];
			}
			catch  (Exception ex )
			{
				Sydefen.Definitions.SimpleTrace.DebugError( ex.ToString() );
			}
			#endregion
			#region SaveBeforeRun
			try
			{
				this.chkSaveBeforeRun.Checked = (bool)htValues["Common/AutoSave/SaveBeforeRun"];
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
			#endregion
			#region SaveBeforeSimulationOn
			try
			{
				this.chkSaveBeforeSimulationOn.Checked = (bool)htValues["Common/AutoSave/SaveBeforeSimulationOn"];
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
			#endregion
			#region UndoRedo
			try
			{
				this.chkEnableUndoRedo.Checked = (bool) htValues["Common/UndoRedo/Activate"];
			}
			catch(Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error( ex.ToString() );
			}
			#endregion
			#region LoadAllPagesInEditor
			try
			{
				this.chkLoadAllPages.Checked = (bool) htValues["Common/Autostart/LoadAllPagesInEditor"];
			}
			catch(Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error( ex.ToString() );
			}
			#endregion
			#region CreateConnectionsAsInOldSydefen
			try
			{
				this.chkCreateConnectionsLikeOldSydefen.Checked = (bool) htValues["Common/Autostart/CreateConnectionsAsInOldSydefen"];;
			}
			catch(Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error( ex.ToString() );
			}
			#endregion
			#region Enable Autosave
			try
			{
				this.cbEnableAutoSave.Checked = (bool)htValues["Common/AutoSave/Active"];
				// The CheckedChanged handler ignores this assignment because _InternalChange is
				// set, so the dependent controls' enabled state has to be synced here.
				EnableAutosave( this.cbEnableAutoSave.Checked );
			}
			catch(Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error( ex.ToString() );
			}
			#endregion
			#region Autosave interval
			try
			{
				this.seInterval.Value = Convert.ToDecimal( htValues["Common/AutoSave/Interval"] );
			}
			catch(Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error( ex.ToString() );
			}
			#endregion
			#region Autosave save options
			try
			{
				object oSave = htValues["Common/AutoSave/SilentSaving"];
				// Convert.ToBoolean treats any non-zero number as true and null as false, so a
				// stored 1 selects index 1, while 0 or a missing key selects index 0.
				if( Convert.ToBoolean( htValues["Common/AutoSave/SilentSaving"] ) )
				{
					this.rdSaveOptions.SelectedIndex = 1;
				}
				else
				{
					this.rdSaveOptions.SelectedIndex = 0;
				}
			}
			catch(Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error( ex.ToString() );
			}
			#endregion	
			#region Enable Backup
			try
			{
				this.chbEnableBackup.Checked = (bool)htValues["Common/BackupMechanism/CreateBackups"];
			}
			catch(Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}	
			#endregion
			// Every block above catches its own exceptions, so this reset is always reached.
			_InternalChange = false;
		}

		public Hashtable GetPageChanges()
		{
			// Returns the live table, not a copy; the next SetPageValues call clears the same
			// instance the caller holds.
			return _ValueChanges;
		}
		#endregion

		#region Control Event
		private void chkEnableUndoRedo_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !_InternalChange )
			{
				// Records only user edits; the value is boxed as a bool, the same type
				// SetPageValues casts back to.
				_ValueChanges["Common/UndoRedo/Activate"] = this.chkEnableUndoRedo.Checked;
			}
		}

		private void chkLoadAllPages_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !_InternalChange )
			{
				_ValueChanges["Common/Autostart/LoadAllPagesInEditor"] = this.chkLoadAllPages.Checked;
			}
		}

		public void Reload()
		{
		}

		private void chkCreateConnectionsLikeOldSydefen_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !_InternalChange )
			{
				_ValueChanges["Common/Autostart/CreateConnectionsAsInOldSydefen"] = this.chkCreateConnectionsLikeOldSydefen.Checked;
			}
		}

		private void cbEnableAutoSave_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !_InternalChange)
			{
				_ValueChanges["Common/AutoSave/Active"] = this.cbEnableAutoSave.Checked;
				// Keeps the interval and save-option controls in step with the checkbox, as
				// SetPageValues does on load.
				EnableAutosave( this.cbEnableAutoSave.Checked );
			}
		}

		/// <summary>
		/// The autosave checkbox itself stays enabled, so the user can always switch autosave back
		/// on.
		/// </summary>
		private void EnableAutosave( bool bEnable )
		{
			this.lblAutosaveInterval.Enabled = bEnable;
			this.seInterval.Enabled = bEnable;
			this.rdSaveOptions.Enabled = bEnable;
		}

		private void seInterval_EditValueChanged(object sender, System.EventArgs e)
		{
			if( !_InternalChange)
			{
				// Stored as a decimal; the loader reads it back through Convert.ToDecimal, so the
				// round trip keeps the value.
				_ValueChanges["Common/AutoSave/Interval"] = this.seInterval.Value;
			}
		}

		private void chbEnableBackup_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !_InternalChange)
			{
				_ValueChanges["Common/BackupMechanism/CreateBackups"] = this.chbEnableBackup.Checked;
				// Only this setting is applied at once. The handler passes the whole change table,
				// so any edits still pending on the page are applied with it.
				if( OnApply != null )
				{
					OnApply( _ValueChanges );
				}
			}
		}

		private void chkSaveBeforeRun_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !_InternalChange)
			{
				_ValueChanges["Common/AutoSave/SaveBeforeRun"] = this.chkSaveBeforeRun.Checked;
			}
		}

		private void chkSaveBeforeSimulationOn_CheckedChanged(object sender, System.EventArgs e)
		{
			if( !_InternalChange)
			{
				_ValueChanges["Common/AutoSave/SaveBeforeSimulationOn"] = this.chkSaveBeforeSimulationOn.Checked;
			}
		}

		public void SetChanges(Hashtable ht)
		{
		}

		private void buttonEditMakroPath_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.FolderBrowserDialog dlg = new FolderBrowserDialog();
				// The dialog opens at the current path; the text box is read-only, so this dialog
				// is the only way to change the path.
				dlg.SelectedPath = this.buttonEditMakroPath.Text;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					this.buttonEditMakroPath.Text = dlg.SelectedPath;
					this._ValueChanges["UserInterface/MakroPath"] = this.buttonEditMakroPath.Text;
				}
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
			}
		}

		private void buttonEditProjectPath_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.FolderBrowserDialog dlg = new FolderBrowserDialog();
				// The current path is passed to the dialog only when it is non-empty.
				if( !string.IsNullOrEmpty( this.buttonEditProjectPath.Text ) )
				{
					dlg.SelectedPath = this.buttonEditProjectPath.Text;
				}
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					this.buttonEditProjectPath.Text = dlg.SelectedPath;
					this._ValueChanges["Project/DefaultPath"] = this.buttonEditProjectPath.Text;
				}
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
			}
		}

		private void buttonEditScadaCompPath_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.FolderBrowserDialog dlg = new FolderBrowserDialog();
				dlg.SelectedPath = this.buttonEditScadaCompPath.Text;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					this.buttonEditScadaCompPath.Text = dlg.SelectedPath;
					this._ValueChanges["UserInterface/ScadaCompPath"] = this.buttonEditScadaCompPath.Text;
				}
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.DebugError(ex.ToString());
			}
		}

		private void rdSaveOptions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (!this._InternalChange)
				{
					_ValueChanges["Common/AutoSave/SaveBeforeSimulationOn"] = this.chkSaveBeforeSimulationOn.Checked;
					// Index 0 is stored as 0 and index 1 as 1, both ints, which the loader's
					// Convert.ToBoolean maps back to the same index.
					if (this.rdSaveOptions.SelectedIndex == 0)
					{
						// Manuelles Bestätigen
						this._ValueChanges["Common/AutoSave/SilentSaving"] = (int)0;
					}
					else
					{
						// Ohne Bestätigen
						this._ValueChanges["Common/AutoSave/SilentSaving"] = (int)1;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Cenetr Brush Editor
		private void chkEdit4k_CheckedChanged(object sender, EventArgs e)
		{
			if( !_InternalChange )
			{
				// EditValue is unboxed to a bool, so the stored entry has the type SetPageValues
				// casts back to.
				this._ValueChanges["UserInterface/CenterBrushEditor"] = (bool)chkEdit4k.EditValue;
			}
		}

		private void spinMarginBottom_EditValueChanged(object sender, EventArgs e)
		{
			if( !_InternalChange )
			{
				// The EditValue object is stored as it is, and SetPageValues assigns it back to
				// EditValue without conversion, so its type is kept.
				this._ValueChanges["UseInterface/EditorPopupContainerBottomMargin"] = this.spinMarginBottom.EditValue;
			}
		}

		private void spinMarginRight_EditValueChanged(object sender, EventArgs e)
		{
			if( !_InternalChange )
			{
				this._ValueChanges["UseInterface/EditorPopupContainerRightMargin"] = this.spinMarginRight.EditValue;
			}
		}

		#endregion

	}
}
