/*
 * Runs the program settings dialog against a settings manager. It loads the manager's current
 * values into one reusable ProgramSettingsForm, shows it modally, and returns the changed
 * key/value pairs when the user confirms with OK. While the dialog is open, a persist request from
 * the form writes the current changes into the manager and saves them to file, and UI update
 * requests are passed on through OnUpdateUI. SettingsManager must be set before
 * EditProgramSettings is called.
 */
using System;
using System.Collections;
using Sydefen.Definitions;
using Sydefen.UI.ProgramSettings;

namespace Sydefen.Editor.UI.ProgramSettings
{
  /// <summary>
  /// Zusammenfassung für ProgramSettingsEditor.
  /// </summary>
  public class ProgramSettingsEditor : Sydefen.UI.ProgramSettings.IProgramSettingsEditor
  {
    private Sydefen.Utils.ISettingsManager _GSM;
    /// <copydoc cref="IProgramSettingsEditor.SettingsManager" />
    public Sydefen.Utils.ISettingsManager SettingsManager
    {
      set
      {
        _GSM = value;
      }
    }

    /// <copydoc cref="IProgramSettingsEditor.EditProgramSettings"/>
    public System.Collections.Hashtable EditProgramSettings()
    {
      System.Collections.Hashtable ht = new Hashtable();
      // Without a settings manager the method throws instead of showing the dialog.
      if (_GSM != null)
      {
        _ProgramSettingsForm.OnUpdateUI += new UICommandDelegate(ProgramSettingsForm_OnUpdateUI);
        _ProgramSettingsForm.OnPersistSettings += new EventHandler(ProgramSettingsForm_OnPersistSettings);
        try
        {
          _ProgramSettingsForm.SetPageValues(_GSM.GetConfigValues());
          if (_ProgramSettingsForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
          {
            // Any other dialog result returns the empty table created above.
            ht = _ProgramSettingsForm.GetPageValueChanges();
          }
        }
        finally
        {
          // Removing the handlers in finally keeps repeated calls on the same form from stacking
          // subscriptions, even when loading or showing throws.
          _ProgramSettingsForm.OnUpdateUI -= new UICommandDelegate(ProgramSettingsForm_OnUpdateUI);
          _ProgramSettingsForm.OnPersistSettings -= new EventHandler(ProgramSettingsForm_OnPersistSettings);
        }
        GC.Collect();
      }
      else
      {
        throw new System.NullReferenceException("Member SettingsManager is null");
      }
      return ht;
    }

    private void ProgramSettingsForm_OnPersistSettings(object sender, EventArgs e)
    {
      System.Collections.Hashtable ht = _ProgramSettingsForm.GetPageValueChanges();
      _GSM.SetConfigValues(ht);
      _GSM.SaveConfigValuesToFile();
    }

    ProgramSettingsForm _ProgramSettingsForm = new ProgramSettingsForm();

    /// <copydoc cref="IProgramSettingsEditor.OnUpdateUI" />
    public event UICommandDelegate OnUpdateUI;

    private void ProgramSettingsForm_OnUpdateUI(UIUpdateCommand uuc, Object Value)
    {
      if (OnUpdateUI != null)
      {
        OnUpdateUI(uuc, Value);
      }
    }
  }
}
