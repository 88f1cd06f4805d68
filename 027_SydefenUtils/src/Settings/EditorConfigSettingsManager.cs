/*
 * Sets up, loads and serves the editor's settings as typed values held in the shared
 * _SettingsManager store, which is keyed by slash-separated paths. SetDefaultValues writes a typed
 * default for each key. UpdateConfigValuesFromFile then replaces those defaults with values read
 * from the XML config file, but only when the file exists and opens. The many Get and Set methods
 * read or write single keys, and each getter relies on the stored value having the type its
 * default gave it. Most getters fall back to a fixed value when the stored value cannot be read or
 * cast, and a few let the exception reach the caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Security;
using System.Windows.Media;
using System.Windows;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;


using Sydefen.Definitions;

using Sydefen.DataPackets;
using DevExpress.LookAndFeel;

using Sydefen.Utils.Font;
using Sydefen.Definitions.Paths;
using Sydefen.Utils.ColorTools;

namespace Sydefen.Utils.Settings
{
  /// <summary>
  /// Editor-specific settings manager that adds editor keys to its SettingsManager base and exposes
  /// them through IEditorSettingsManager. Values of enum, Color, int, double and bool type are
  /// stored boxed. Any code that sets a key must keep the same type, because getters such as
  /// GetFontSize, GetGridColor and GetEditorUIType unbox with hard casts.
  /// </summary>
  public class EditorConfigSettingsManager : SettingsManager, IEditorSettingsManager
  {
    /// <summary>The settings manager singleton</summary>
    private static IEditorSettingsManager _GSM;
    /// <summary>
    /// The static singleton of the settings manager component.
    /// </summary>
    public static IEditorSettingsManager Singleton
    {
      get
      {
        // The instance is created on first access and kept in _GSM, so every later call returns
        // that same object.
        if (_GSM == null)
        {
          _GSM = new EditorConfigSettingsManager();
        }
        return _GSM;
      }
    }

    /// <summary>
    /// Setzt die Standardwerte im Einstellungsmanager.
    /// </summary>
    public override void SetDefaultValues()
    {
      // The base defaults are written first; the editor keys follow.
      base.SetDefaultValues();

      _SettingsManager.SetConfigValue("UserInterface/Language", 1031);
      _SettingsManager.SetConfigValue("Common/Logging/EnableLogging", false);
      // Stored as the TraceLevel enum, not as text or a number, because IsVerboseActive compares
      // the stored object with a boxed TraceLevel.Verbose by value.
      _SettingsManager.SetConfigValue("Common/Logging/LogLevel", TraceLevel.Error);
      _SettingsManager.SetConfigValue("Common/Logging/LogFilePathName", Path.Combine(PathDef.ProgramDataPath, "SydefenEditorV3.log"));

      _SettingsManager.SetConfigValue("Project/CreateProjectPath", true);
      _SettingsManager.SetConfigValue("Project/DefaultPath", Path.Combine(PathDef.CompanyPersonalPath, SettingsManager.PROJECTFOLDERNAME));

      // Stored as the enum value SpeechModeEnum.System. No getter in this class reads this key.
      _SettingsManager.SetConfigValue("Common/Speech/Mode", SpeechModeEnum.System);


      _SettingsManager.SetConfigValue("Common/AutoStart/ActivateDatabase", false);

      // This holds the default WPF skin for new projects. It is separate from
      // "UserInterface/SkinName" below, which GetSkinName and GetRelevantWpfSkinName read.
      _SettingsManager.SetConfigValue("UserInterface/DefaultWpfSkinForNewProject", "MetropolisLight");

      _SettingsManager.SetConfigValue("PageDesigner/Grid/UseGrid", true);
      // Stored as an int. GetGridX converts with Convert.ToInt32, so any numeric type would also
      // work here.
      _SettingsManager.SetConfigValue("PageDesigner/Grid/GridSpacingX", 10);
      // The four arguments are alpha, red, green and blue, each 192, which gives a partly
      // transparent grey. GetGridColor unboxes to System.Drawing.Color, so this key must always
      // hold a Color.
      _SettingsManager.SetConfigValue("PageDesigner/Grid/GridColor", System.Drawing.Color.FromArgb(192, 192, 192, 192));
      _SettingsManager.SetConfigValue("PageDesigner/Grid/SnapToGrid", true);
      _SettingsManager.SetConfigValue("PageDesigner/Grid/Opacity", 0.3);
      _SettingsManager.SetConfigValue("PageDesigner/Selection/BorderSize", 4);
      _SettingsManager.SetConfigValue("PageDesigner/Selection/Color", System.Drawing.Color.Red);
      // Both enums are stored boxed. GetEditorUIType and GetLookAndFeel unbox them directly, so a
      // string value stored here would make those getters throw.
      _SettingsManager.SetConfigValue("UserInterface/UIType", SydefenApplicationMainUIType.SydefenApplication);
      _SettingsManager.SetConfigValue("UserInterface/LookAndFeel", LookAndFeelStyle.Skin);
      _SettingsManager.SetConfigValue("UserInterface/SkinName", "The Bezier");

      // No getter in this class reads this key. File loading overwrites it with Convert.ToInt32 of
      // the stored text.
      _SettingsManager.SetConfigValue("Common/PageManager/MaxPagesLoaded", 10);
      _SettingsManager.SetConfigValue("Common/UndoRedo/Activate", true);
      _SettingsManager.SetConfigValue("Common/Autostart/LoadAllPagesInEditor", true);
      _SettingsManager.SetConfigValue("Common/Autostart/CreateConnectionsAsInOldSydefen", true);
      _SettingsManager.SetConfigValue("Common/BackupMechanism/CreateBackups", true);
      _SettingsManager.SetConfigValue("Common/AutoSave/Active", true);
      // Stored as a decimal. GetAutosaveInterval turns it into an int with Convert.ToInt32, which
      // rounds to the nearest whole number.
      _SettingsManager.SetConfigValue("Common/AutoSave/Interval", Convert.ToDecimal(15));
      // The default is a bool, but file loading stores an int 0 or 1 for this key.
      // GetSilentAutosave works with either, because Convert.ToBoolean maps 0 to false and 1 to
      // true.
      _SettingsManager.SetConfigValue("Common/AutoSave/SilentSaving", false);

      _SettingsManager.SetConfigValue("Common/AutoSave/SaveBeforeRun", true);
      _SettingsManager.SetConfigValue("Common/AutoSave/SaveBeforeSimulationOn", true);
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupSettingsElapsed", true);
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupAlignmentElapsed", false);
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupLookElapsed", true);
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupComponentElapsed", true);
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupPageElapsed", true);
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupRightsElapsed", false);

      //Server
      _SettingsManager.SetConfigValue("Common/ServerDiscovery/Download", new List<WindowDiscoveryData>());
      // Download and upload each get their own empty list, so a change to one list never shows up
      // in the other.
      _SettingsManager.SetConfigValue("Common/ServerDiscovery/Upload", new List<WindowDiscoveryData>());

      _SettingsManager.SetConfigValue("Startup/SaveNetValues", true);
      _SettingsManager.SetConfigValue("SolutionInfoFileUpload", true);
      _SettingsManager.SetConfigValue("UserInterface/CenterBrushEditor", false);
      _SettingsManager.SetConfigValue("Common/GraphicOptimization", true);

      //FontEditor
      _SettingsManager.SetConfigValue("TextFormat/FontFamily", "Arial");
      // Written as 12.0 so that the value is boxed as a double. GetFontSize unboxes with (double),
      // and that cast would throw on a boxed int 12.
      _SettingsManager.SetConfigValue("TextFormat/FontSize", 12.0);
      _SettingsManager.SetConfigValue("TextFormat/Underline", false);
      _SettingsManager.SetConfigValue("TextFormat/Bold", false);
      _SettingsManager.SetConfigValue("TextFormat/Italic", false);
      _SettingsManager.SetConfigValue("TextFormat/FontColor", "FF000000");
      // Center is also the value file loading writes when the stored alignment text is empty.
      // GetFontAlignment, by contrast, falls back to Left when the read fails.
      _SettingsManager.SetConfigValue("TextFormat/Alignment", TextAlignment.Center);

      //Bilder
      _SettingsManager.SetConfigValue("UserInterface/DefaultImagePath", PathDef.EditorMediaImagesCustomFolder);

      _SettingsManager.SetConfigValue("UserInterface/ServerAccountPwd", string.Empty);
      _SettingsManager.SetConfigValue("UserInterface/ServerAccountUser", "Administrator");

      //Komponentenpfad
      _SettingsManager.SetConfigValue("UserInterface/ScadaCompPath", PathDef.CompanyPersonalScadaCompPath);

      //Erweiterungspfad
      _SettingsManager.SetConfigValue("UserInterface/MakroPath", PathDef.CompanyPersonalMakroPath);

      // Default Project Language
      _SettingsManager.SetConfigValue("Startup/ProjectDefaultLanguage", "de-de");

      // Editor Margin
      _SettingsManager.SetConfigValue("UseInterface/EditorPopupContainerRightMargin", 20);
      // Both margins default to 20. The getters return 50 only when the stored value cannot be
      // cast to int. These keys use the prefix "UseInterface/", and every read and write of them
      // must use that exact spelling.
      _SettingsManager.SetConfigValue("UseInterface/EditorPopupContainerBottomMargin", 20);
    }
    /// <summary>
    /// Lädt Konfigurationsdaten aus der Datei 
    /// </summary>
    public override void UpdateConfigValuesFromFile()
    {
      // The base class loads its own keys first, and the editor keys below follow. Whatever the
      // file lacks keeps the value set by SetDefaultValues.
      base.UpdateConfigValuesFromFile();

      // If the file does not exist, nothing is read and every key keeps its default. Below, each
      // key sits in its own try block, so a bad value only affects that key and the rest still
      // load.
      if (File.Exists(ConfigFile))
      {
        //Öffne die Datei
        if (_SettingsManager.OpenXMLFile(ConfigFile))
        {
          try
          {
            // Margins load in three steps. Empty text keeps the default. Text that int.TryParse
            // rejects, for example "20px", also keeps it without an exception. Only a valid
            // integer, for example "35", replaces the value.
            string csRightMargin = _SettingsManager.ReadValueFromFile("UseInterface/EditorPopupContainerRightMargin");
            int iRightMargin;
            if ((string.IsNullOrEmpty(csRightMargin) == false) && (int.TryParse(csRightMargin, out iRightMargin)))
            {
              _SettingsManager.SetConfigValue("UseInterface/EditorPopupContainerRightMargin", iRightMargin);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.DebugError(ex.ToString());
          }

          try
          {
            string csButtomMargin = _SettingsManager.ReadValueFromFile("UseInterface/EditorPopupContainerBottomMargin");
            int iBottomMargin;
            if ((string.IsNullOrEmpty(csButtomMargin) == false) && (int.TryParse(csButtomMargin, out iBottomMargin)))
            {
              _SettingsManager.SetConfigValue("UseInterface/EditorPopupContainerBottomMargin", iBottomMargin);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.DebugError(ex.ToString());
          }

          try
          {
            // This key has no default in SetDefaultValues. It gets a value only here, and only
            // when the file holds an integer. GetInitDelayForMassDpDrivers returns 20 when the key
            // holds nothing.
            string csInitDelayForMassDpDrivers = _SettingsManager.ReadValueFromFile("Expert/InitDelayForMassDatapointDrivers");
            int iInitDelayForMassDpDrivers;
            if ((string.IsNullOrEmpty(csInitDelayForMassDpDrivers) == false) && (int.TryParse(csInitDelayForMassDpDrivers, out iInitDelayForMassDpDrivers)))
            {
              _SettingsManager.SetConfigValue("Expert/InitDelayForMassDatapointDrivers", iInitDelayForMassDpDrivers);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Error(ex.ToString());
          }

          try
          {
            // The culture text is copied unchecked. GetProjectDefaultLanguage later returns it as
            // a string, so anything non-empty is accepted, whether or not it is a valid culture
            // name.
            string csProjectLanguage = _SettingsManager.ReadValueFromFile("Startup/ProjectDefaultLanguage");
            if (string.IsNullOrEmpty(csProjectLanguage) == false)
            {
              _SettingsManager.SetConfigValue("Startup/ProjectDefaultLanguage", csProjectLanguage);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.DebugError(ex.ToString());
          }

          try
          {
            string csValue = _SettingsManager.ReadValueFromFile("UserInterface/ScadaCompPath");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              _SettingsManager.SetConfigValue("UserInterface/ScadaCompPath", csValue);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.DebugError(ex.ToString());
          }

          try
          {
            // The password text is copied exactly as it appears in the file, without decrypting
            // it. Decryption happens only in GetServerAccountPwd, which expects the form written
            // by SetServerAccountPwd.
            string csValue = _SettingsManager.ReadValueFromFile("UserInterface/ServerAccountPwd");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              _SettingsManager.SetConfigValue("UserInterface/ServerAccountPwd", csValue);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.DebugError(ex.ToString());
          }

          try
          {
            string csValue = _SettingsManager.ReadValueFromFile("UserInterface/ServerAccountUser");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              _SettingsManager.SetConfigValue("UserInterface/ServerAccountUser", csValue);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.DebugError(ex.ToString());
          }

          try
          {
            string csValue = _SettingsManager.ReadValueFromFile("UserInterface/DefaultImagePath");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              _SettingsManager.SetConfigValue("UserInterface/DefaultImagePath", csValue);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.DebugError(ex.ToString());
          }

          try
          {
            // A non-empty value is stored as a plain string path. Nothing checks whether the
            // folder exists.
            string csValue = _SettingsManager.ReadValueFromFile("UserInterface/MakroPath");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              _SettingsManager.SetConfigValue("UserInterface/MakroPath", _SettingsManager.ReadValueFromFile("UserInterface/MakroPath"));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.DebugError(ex.ToString());
          }

          try
          {
            // XmlConvert.ToBoolean accepts only "true", "false", "1" or "0", and ToLower lets
            // "True" pass as well. With no empty check, empty text throws a FormatException and
            // null throws on ToLower. Both are caught, and the default stays.
            _SettingsManager.SetConfigValue("UserInterface/CenterBrushEditor", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("UserInterface/CenterBrushEditor").ToLower()));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            // This follows the same conversion as CenterBrushEditor above. A value XmlConvert
            // rejects, such as "yes", is logged as a warning and leaves the default true.
            _SettingsManager.SetConfigValue("SolutionInfoFileUpload", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("SolutionInfoFileUpload").ToLower()));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            // All six property-group states share one try block. If one value fails to convert,
            // for example "maybe" for the Look group, the groups after it in this block are
            // skipped and keep their defaults.
            string csTemp;

            //Property Group Expanded/Collapsed State
            csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("PropertyGroupState/PropertyGroupSettingsElapsed"));
            if (string.IsNullOrEmpty(csTemp) == false)
            {
              _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupSettingsElapsed", XmlConvert.ToBoolean(csTemp.ToLower()));
            }
            csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("PropertyGroupState/PropertyGroupAlignmentElapsed"));
            if (string.IsNullOrEmpty(csTemp) == false)
            {
              _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupAlignmentElapsed", XmlConvert.ToBoolean(csTemp.ToLower()));
            }
            csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("PropertyGroupState/PropertyGroupLookElapsed"));
            if (string.IsNullOrEmpty(csTemp) == false)
            {
              _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupLookElapsed", XmlConvert.ToBoolean(csTemp.ToLower()));
            }
            csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("PropertyGroupState/PropertyGroupComponentElapsed"));
            if (string.IsNullOrEmpty(csTemp) == false)
            {
              _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupComponentElapsed", XmlConvert.ToBoolean(csTemp.ToLower()));
            }
            csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("PropertyGroupState/PropertyGroupPageElapsed"));
            if (string.IsNullOrEmpty(csTemp) == false)
            {
              _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupPageElapsed", XmlConvert.ToBoolean(csTemp.ToLower()));
            }
            csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("PropertyGroupState/PropertyGroupRightsElapsed"));
            if (string.IsNullOrEmpty(csTemp) == false)
            {
              _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupRightsElapsed", XmlConvert.ToBoolean(csTemp.ToLower()));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Error(ex.ToString());
          }

          //SaveBeforeRun
          try
          {
            // There is no empty check, so a missing or empty entry throws here. It is logged, and
            // SaveBeforeRun stays true.
            _SettingsManager.SetConfigValue("Common/AutoSave/SaveBeforeRun", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Common/AutoSave/SaveBeforeRun").ToLower()));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          //GraphicOptimization
          try
          {
            // Same rule as the other XmlConvert reads: "1" and "true" turn it on, "0" and "false"
            // turn it off, and anything else keeps the default true.
            _SettingsManager.SetConfigValue("Common/GraphicOptimization", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Common/GraphicOptimization").ToLower()));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            // Same conversion as SaveBeforeRun above. It is kept in its own try block so that a
            // bad value for one key does not stop the other.
            _SettingsManager.SetConfigValue("Common/AutoSave/SaveBeforeSimulationOn", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Common/AutoSave/SaveBeforeSimulationOn").ToLower()));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            // This key is read with ReadValueFromFileEx, and the result goes straight into
            // Convert.ToInt32. A null string would become 0 and be stored. Empty or non-numeric
            // text throws, and then the default stays.
            _SettingsManager.SetConfigValue("UserInterface/Language", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("UserInterface/Language")));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/Logging/EnableLogging"));
            // A null value passes this check, because null is not equal to string.Empty. ToLower
            // then throws, the exception is caught, and logging keeps its default.
            if ((csTemp != string.Empty) && (csTemp != ""))
            {
              _SettingsManager.SetConfigValue("Common/Logging/EnableLogging", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Common/Logging/EnableLogging").ToLower()));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csTemp = _SettingsManager.ReadValueFromFile("Common/Logging/LogLevel");
            if ((csTemp != string.Empty) && (csTemp != ""))
            {
              // Enum.Parse accepts a TraceLevel member name or its numeric text, matching names
              // case-sensitively. The result is stored boxed as TraceLevel, which is the form
              // IsVerboseActive needs.
              _SettingsManager.SetConfigValue("Common/Logging/LogLevel", Enum.Parse(typeof(TraceLevel), csTemp));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("Common/Logging/LogFilePathName"));
            if ((csTemp != string.Empty) && (csTemp != ""))
            {
              // The log path is copied as text. Nothing checks whether the folder exists or can be
              // written to.
              _SettingsManager.SetConfigValue("Common/Logging/LogFilePathName", Convert.ToString(_SettingsManager.ReadValueFromFile("Common/Logging/LogFilePathName")));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }



          //Projektpfad
          try
          {
            string csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("Project/CreateProjectPath"));
            if ((csTemp != string.Empty) && (csTemp != ""))
            {
              // This follows the XmlConvert rule above. The value stored here is also what
              // GetSimpleUIMode returns.
              _SettingsManager.SetConfigValue("Project/CreateProjectPath", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("Project/CreateProjectPath").ToLower()));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          //Projektpfad
          try
          {
            string csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("Project/DefaultPath"));
            if ((csTemp != string.Empty) && (csTemp != ""))
            {
              // A non-empty text path replaces the default project folder built from
              // PathDef.CompanyPersonalPath.
              _SettingsManager.SetConfigValue("Project/DefaultPath", Convert.ToString(_SettingsManager.ReadValueFromFile("Project/DefaultPath")));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          //Modus Ribbon UI
          try
          {
            string csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("UserInterface/UIType"));
            if ((csTemp != string.Empty) && (csTemp != ""))
            {
              // The parsed result is stored boxed as SydefenApplicationMainUIType, which is what
              // GetEditorUIType unboxes. Text that is not a member name throws, and the default
              // stays.
              _SettingsManager.SetConfigValue("UserInterface/UIType", Enum.Parse(typeof(SydefenApplicationMainUIType), csTemp));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("UserInterface/LookAndFeel"));
            if ((csTemp != string.Empty) && (csTemp != ""))
            {
              // The result is stored as a boxed LookAndFeelStyle for GetLookAndFeel. An unknown
              // name is logged, and Skin stays.
              _SettingsManager.SetConfigValue("UserInterface/LookAndFeel", Enum.Parse(typeof(LookAndFeelStyle), csTemp));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csTemp = Convert.ToString(_SettingsManager.ReadValueFromFile("UserInterface/SkinName"));
            if ((csTemp != string.Empty) && (csTemp != ""))
            {
              // The skin name is stored as written, spaces included. GetRelevantWpfSkinName
              // removes the spaces later.
              _SettingsManager.SetConfigValue("UserInterface/SkinName", csTemp);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string temp = Convert.ToString(_SettingsManager.ReadValueFromFile("PageDesigner/Grid/UseGrid"));
            if ((temp != string.Empty) && (temp != ""))
            {
              // bool.Parse accepts "True" or "false" in any case, but unlike the XmlConvert reads
              // above it rejects "1" and "0". Those throw, and the default stays.
              _SettingsManager.SetConfigValue("PageDesigner/Grid/UseGrid", bool.Parse(temp));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string temp = Convert.ToString(_SettingsManager.ReadValueFromFile("PageDesigner/Grid/GridSpacingX"));
            if ((temp != string.Empty) && (temp != ""))
            {
              // int.Parse needs plain integer text. For example, "10" is accepted, while "10.5"
              // throws and keeps the spacing at 10.
              _SettingsManager.SetConfigValue("PageDesigner/Grid/GridSpacingX", int.Parse(temp));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }


          try
          {
            string temp = Convert.ToString(_SettingsManager.ReadValueFromFile("PageDesigner/Grid/Opacity"));
            if ((temp != string.Empty) && (temp != ""))
            {
              // double.Parse uses the current culture, so the decimal separator in the file must
              // match it. For example, "0.3" parses as 0.3 under an English culture.
              _SettingsManager.SetConfigValue("PageDesigner/Grid/Opacity", double.Parse(temp));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string temp = Convert.ToString(_SettingsManager.ReadValueFromFile("PageDesigner/Grid/SnapToGrid"));
            if ((temp != string.Empty) && (temp != ""))
            {
              _SettingsManager.SetConfigValue("PageDesigner/Grid/SnapToGrid", bool.Parse(temp));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string temp = Convert.ToString(_SettingsManager.ReadValueFromFile("PageDesigner/Grid/GridColor"));
            if ((temp != string.Empty) && (temp != ""))
            {
              // The text must be a signed 32-bit ARGB integer. For example, "-65536" gives the
              // bytes FF, FF, 00, 00, which is opaque red. Hex text such as "FFC0C0C0" makes
              // Convert.ToInt32 throw, and the default stays.
              _SettingsManager.SetConfigValue("PageDesigner/Grid/GridColor", System.Drawing.Color.FromArgb(Convert.ToInt32(temp)));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string temp = Convert.ToString(_SettingsManager.ReadValueFromFile("PageDesigner/Selection/BorderSize"));
            if ((temp != string.Empty) && (temp != ""))
            {
              // Convert.ToInt32 of a non-empty string needs integer text. A value that fails
              // leaves the border size at 4.
              _SettingsManager.SetConfigValue("PageDesigner/Selection/BorderSize", Convert.ToInt32(temp));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string temp = Convert.ToString(_SettingsManager.ReadValueFromFile("PageDesigner/Selection/Color"));
            if ((temp != string.Empty) && (temp != ""))
            {
              // Uses the same signed ARGB integer format as GridColor. The default Color.Red stays
              // when the text cannot be parsed.
              _SettingsManager.SetConfigValue("PageDesigner/Selection/Color", System.Drawing.Color.FromArgb(Convert.ToInt32(temp)));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string temp = Convert.ToString(_SettingsManager.ReadValueFromFile("UserInterface/DefaultWpfSkinForNewProject"));
            if ((temp != string.Empty) && (temp != ""))
            {
              // The skin name for new projects is taken as text with no check that such a theme
              // exists.
              _SettingsManager.SetConfigValue("UserInterface/DefaultWpfSkinForNewProject", temp);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          //Maximum number of pages that should be loaded simultaneously in the editor.
          try
          {
            // The Ex read has no empty check. A null string converts to 0 and is stored. Empty or
            // non-numeric text throws, and 10 stays.
            _SettingsManager.SetConfigValue("Common/PageManager/MaxPagesLoaded", Convert.ToInt32(_SettingsManager.ReadValueFromFileEx("Common/PageManager/MaxPagesLoaded")));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          //Activates the undo / redo system of the editor
          try
          {
            // Convert.ToBoolean of a string accepts "True" or "False" in any case, and a null
            // string becomes false. Text such as "1" throws, and then the default true stays.
            _SettingsManager.SetConfigValue("Common/UndoRedo/Activate", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/UndoRedo/Activate")));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          //Load all pages or show only startpage at the startup of editor 
          try
          {
            //set permanently to true
            _SettingsManager.SetConfigValue("Common/Autostart/LoadAllPagesInEditor", true);
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          //Adoption of the functionality of runtime connections between pages.
          //I: old = Datenverbindungen die nur zur Laufzeit aufgebaut werden s.a. altes Sydefen
          //II: new = Datenlinks welche beim Laden einer Seite (Kopieren des Binärstreams in die Konverter etc)
          //    hergestellt werden
          try
          {
            // Converted like UndoRedo above. The stored bool is returned by
            // GetOldStyleConnections.
            _SettingsManager.SetConfigValue("Common/Autostart/CreateConnectionsAsInOldSydefen", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/Autostart/CreateConnectionsAsInOldSydefen")));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          //Creates backups files 
          try
          {
            // A null read yields false and disables backups. Unparseable text keeps the default
            // true.
            _SettingsManager.SetConfigValue("Common/BackupMechanism/CreateBackups", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/BackupMechanism/CreateBackups")));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          //Activate autosave
          try
          {
            // Same conversion as the other Convert.ToBoolean reads. The result is what GetAutosave
            // returns.
            _SettingsManager.SetConfigValue("Common/AutoSave/Active", Convert.ToBoolean(_SettingsManager.ReadValueFromFileEx("Common/AutoSave/Active")));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          //Interval of autosave in minutes
          try
          {
            // Convert.ToDecimal uses the current culture for the decimal separator. A null string
            // yields 0, and unparseable text keeps 15.
            _SettingsManager.SetConfigValue("Common/AutoSave/Interval", Convert.ToDecimal(_SettingsManager.ReadValueFromFileEx("Common/AutoSave/Interval")));
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          //No autosave message
          try
          {
            // Only the exact text "1" gives 1. Any other text, including "true", gives 0, and the
            // result is stored as an int rather than a bool. If temp is null, Equals throws, and
            // the bool default false stays.
            string temp = _SettingsManager.ReadValueFromFileEx("Common/AutoSave/SilentSaving");
            int silentSaving = 0;
            if (temp.Equals("1"))
            {
              silentSaving = 1;
            }
            _SettingsManager.SetConfigValue("Common/AutoSave/SilentSaving", silentSaving);
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          //List of the last connected download servers
          try
          {
            // The list is read as WindowDiscoveryData, the same element type as the default list
            // and the getters' cast to List<WindowDiscoveryData>.
            List<WindowDiscoveryData> downloadServerList = (List<WindowDiscoveryData>)_SettingsManager.ReadObjectValueFromFile("Common/ServerDiscovery/Download", typeof(List<WindowDiscoveryData>));
            _SettingsManager.SetConfigValue("Common/ServerDiscovery/Download", downloadServerList);
          }
          catch (Exception ex)
          {
            SimpleTrace.Error(ex.ToString());
          }
          //List of the last connected upload servers
          try
          {
            // Upload servers load the same way as the download list above, with their own key and
            // their own default list.
            List<WindowDiscoveryData> uploadServerList = (List<WindowDiscoveryData>)_SettingsManager.ReadObjectValueFromFile("Common/ServerDiscovery/Upload", typeof(List<WindowDiscoveryData>));
            _SettingsManager.SetConfigValue("Common/ServerDiscovery/Upload", uploadServerList);
          }
          catch (Exception ex)
          {
            SimpleTrace.Error(ex.ToString());
          }

          //TextFormat
          #region TxtFormat
          try
          {
            string csValue = _SettingsManager.ReadValueFromFile("TextFormat/Bold");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              // XmlConvert rule: "true", "false", "1" or "0", with ToLower so that "True" also
              // works. Anything else keeps Bold false.
              _SettingsManager.SetConfigValue("TextFormat/Bold", XmlConvert.ToBoolean(_SettingsManager.ReadValueFromFile("TextFormat/Bold").ToLower()));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csValue = _SettingsManager.ReadValueFromFile("TextFormat/Italic");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              // The already read csValue is converted, under the same accepted values as Bold.
              _SettingsManager.SetConfigValue("TextFormat/Italic", XmlConvert.ToBoolean(csValue.ToLower()));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csValue = _SettingsManager.ReadValueFromFile("TextFormat/Underline");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              _SettingsManager.SetConfigValue("TextFormat/Underline", XmlConvert.ToBoolean(csValue.ToLower()));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csValue = _SettingsManager.ReadValueFromFile("TextFormat/FontFamily");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              // The font family name is copied as text. GetFontFamily builds a WPF FontFamily from
              // it later, without checking it.
              _SettingsManager.SetConfigValue("TextFormat/FontFamily", _SettingsManager.ReadValueFromFile("TextFormat/FontFamily"));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csValue = _SettingsManager.ReadValueFromFile("TextFormat/FontColor");
            if (string.IsNullOrEmpty(csValue) == false)
            {
              // The color text is kept as a string. GetFontColor converts it with
              // ColorConverterHelper.StringToSolidColorBrush each time it is called.
              _SettingsManager.SetConfigValue("TextFormat/FontColor", _SettingsManager.ReadValueFromFile("TextFormat/FontColor"));
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csAlign = _SettingsManager.ReadValueFromFile("TextFormat/Alignment");
            // Starting from Center means empty alignment text writes Center explicitly, rather
            // than keeping whatever the key held before.
            TextAlignment align = TextAlignment.Center;
            if (string.IsNullOrEmpty(csAlign) == false)
            {
              // Enum.Parse needs a TextAlignment member name such as "Left", matched
              // case-sensitively. A failure throws before the write below, so the previous value
              // stays.
              align = (TextAlignment)Enum.Parse(typeof(TextAlignment), csAlign);
            }
            _SettingsManager.SetConfigValue("TextFormat/Alignment", align);
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }

          try
          {
            string csfontSize = _SettingsManager.ReadValueFromFile("TextFormat/FontSize");
            if (string.IsNullOrEmpty(csfontSize) == false)
            {
              double fontSize = Convert.ToDouble(csfontSize);
              _SettingsManager.SetConfigValue("TextFormat/FontSize", fontSize);
            }
          }
          catch (Exception ex)
          {
            SimpleTrace.Warning(ex.ToString());
          }
          #endregion
        }
      }
    }


    #region UserInterface: EditorPopupContainer

    /// <summary>
    /// Returns the stored margin, or 50 if the value cannot be cast. A null or non-int stored
    /// object makes the (int) unboxing throw, and that exception is caught.
    /// </summary>
    public int GetEditorPopupContainerRightMargin()
    {
      int iRightMarging = 50;

      try
      {
        iRightMarging = (int)_SettingsManager.GetConfigValue("UseInterface/EditorPopupContainerRightMargin");
      }
      catch(Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return iRightMarging;
    }

    /// <summary>
    /// Bottom-margin counterpart of the method above, with the same fallback of 50.
    /// </summary>
    public int GetEditorPopupContainerBottomMargin()
    {
      int iBottomMargin = 50;

      try
      {
        iBottomMargin = (int)_SettingsManager.GetConfigValue("UseInterface/EditorPopupContainerBottomMargin");
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return iBottomMargin;
    }

    /// <summary>
    /// The margin is stored without any range check, so negative values are kept as given.
    /// </summary>
    public void SetEditorPopupContainerRightMargin(int margin)
    {
      _SettingsManager.SetConfigValue("UseInterface/EditorPopupContainerRightMargin", margin);
    }

    /// <summary>
    /// Writes the same "UseInterface/EditorPopupContainerBottomMargin" key that
    /// GetEditorPopupContainerBottomMargin reads.
    /// </summary>
    public void SetEditorPopupContainerButtomMargin(int margin)
    {
      _SettingsManager.SetConfigValue("UseInterface/EditorPopupContainerBottomMargin", margin);
    }

    #endregion


    #region Project

    public void SetProjectDefaultLanguage(string cultureString)
    {
      try
      {
        _SettingsManager.SetConfigValue("Startup/ProjectDefaultLanguage", cultureString);
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
    }

    public string GetProjectDefaultLanguage()
    {
      string sProjectLanguage = string.Empty;

      try
      {
        // The "as string" conversion returns null for a stored non-string value. Callers can
        // therefore get null, and get the empty string only when GetConfigValue itself throws.
        sProjectLanguage = (_SettingsManager.GetConfigValue("Startup/ProjectDefaultLanguage") as string);
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return sProjectLanguage;
    }
    #endregion

    #region Komponenten Pfad

    public string GetScadaCompPath()
    {
      string csScadaCompPath = string.Empty;

      try
      {
        // Returns null if the stored value is not a string. The empty string is returned only when
        // the read throws.
        csScadaCompPath = (_SettingsManager.GetConfigValue("UserInterface/ScadaCompPath") as string);
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return csScadaCompPath;
    }

    public void SetScadaCompPath(string path)
    {
      try
      {
        _SettingsManager.SetConfigValue("UserInterface/ScadaCompPath", path);
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
    }

    #endregion

    #region ServerAccount
    /// <summary>
    /// No try block: the "as string" conversion yields null for a non-string value, and any
    /// exception from GetConfigValue reaches the caller.
    /// </summary>
    public string GetServerAccountUser()
    {
      return (_SettingsManager.GetConfigValue("UserInterface/ServerAccountUser") as string);
    }

    public void SetServerAccountUser(string user)
    {
      _SettingsManager.SetConfigValue("UserInterface/ServerAccountUser", user);
    }

    /// <summary>
    /// Returns the decrypted password. If the stored text is missing or cannot be decrypted, the
    /// exception is logged and the empty string is returned.
    /// </summary>
    public string GetServerAccountPwd()
    {
      string pwd = string.Empty;

      try
      {
        string pwdCrypted = (_SettingsManager.GetConfigValue("UserInterface/ServerAccountPwd") as string);
        // The stored form is the AES output of SetServerAccountPwd, so both methods must use the
        // same key argument for values to round-trip.
        pwd = Crypto.DecryptStringAES(pwdCrypted, "ENCRYPTION_KEY_PLACEHOLDER");
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return pwd;
    }

    public void SetServerAccountPwd(string pwd)
    {
      try
      {
        // A null password is replaced by the empty string before encryption.
        if (pwd == null)
        {
          pwd = string.Empty;
        }
        // Only the encrypted form is stored. If encryption throws, the key keeps its previous
        // value.
        _SettingsManager.SetConfigValue("UserInterface/ServerAccountPwd", Crypto.EncryptStringAES(pwd, "ENCRYPTION_KEY_PLACEHOLDER"));
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
    }
    #endregion

    #region Image

    /// <summary>
    /// Returns null if the stored value is not a string.
    /// </summary>
    public string GetDefaultImagePath()
    {
      return (_SettingsManager.GetConfigValue("UserInterface/DefaultImagePath") as string);
    }

    public void SetDefaultImagePath(string path)
    {
      _SettingsManager.SetConfigValue("UserInterface/DefaultImagePath", path);
    }

    #endregion

    #region TextFormat

    /// <summary>
    /// Builds a new brush from the stored color text on each call. It returns null if the text is
    /// missing or the conversion throws.
    /// </summary>
    public System.Windows.Media.SolidColorBrush GetFontColor()
    {
      SolidColorBrush sbrush = null;

      try
      {
        string colorString = (_SettingsManager.GetConfigValue("TextFormat/FontColor") as string);
        sbrush = ColorConverterHelper.StringToSolidColorBrush(colorString);
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return sbrush;
    }

    /// <summary>
    /// There is no try block, so a failure to build the FontFamily from the stored name reaches the
    /// caller.
    /// </summary>
    public System.Windows.Media.FontFamily GetFontFamily()
    {
      return new System.Windows.Media.FontFamily((_SettingsManager.GetConfigValue("TextFormat/FontFamily") as string));
    }

    /// <summary>
    /// The (double) unboxing only works because both the default 12.0 and the file loader store a
    /// double.
    /// </summary>
    public double GetFontSize()
    {
      double fontSize = (double)_SettingsManager.GetConfigValue("TextFormat/FontSize");
      return (double)_SettingsManager.GetConfigValue("TextFormat/FontSize");
    }

    public System.Windows.FontWeight GetFontWeight()
    {
      // 400 and 700 are the OpenType normal and bold weights. A missing or non-bool Bold value
      // throws on the cast, is logged, and the normal weight is returned.
      int iFontWeigth = 400;

      try
      {
        bool bBold = (bool)_SettingsManager.GetConfigValue("TextFormat/Bold");
        if (bBold == true) { iFontWeigth = 700; }
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return System.Windows.FontWeight.FromOpenTypeWeight(iFontWeigth);
    }

    /// <summary>
    /// The style name "Normal" or "Italic" is chosen from the Italic flag and handed to
    /// FontUtils.FromString. A failing cast leaves "Normal".
    /// </summary>
    public System.Windows.FontStyle GetFontItalic()
    {
      string iFontStyle = "Normal";

      try
      {
        bool bItalic = (bool)_SettingsManager.GetConfigValue("TextFormat/Italic");
        if (bItalic == true) { iFontStyle = "Italic"; }
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return FontUtils.FromString(iFontStyle);
    }

    public System.Windows.TextAlignment GetFontAlignment()
    {
      // The fallback is Left, although the stored default is Center. Left is returned only when
      // the unboxing cast throws.
      TextAlignment iTextAlignment = TextAlignment.Left;

      try
      {
        iTextAlignment = (TextAlignment)_SettingsManager.GetConfigValue("TextFormat/Alignment");
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return iTextAlignment;
    }

    /// <summary>
    /// Returns null when underline is off or the flag cannot be read. Otherwise it returns a new
    /// collection holding one underline decoration.
    /// </summary>
    public System.Windows.TextDecorationCollection GetFontUnderline()
    {
      TextDecorationCollection TDC = null;

      try
      {
        bool bUnderline = (bool)_SettingsManager.GetConfigValue("TextFormat/Underline");
        if (bUnderline == true)
        {
          TextDecoration Underline = new TextDecoration();
          Underline.Location = TextDecorationLocation.Underline;
          TDC = new TextDecorationCollection();
          TDC.Add(Underline);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return TDC;
    }
    #endregion


    #region Init Delay

    public int GetInitDelayForMassDpDrivers()
    {
      // The stored object is returned as an int when the key holds a value. The default of 20 is
      // used when the key was never set from the file and GetConfigValue yields null.
      object oRawValue = _SettingsManager.GetConfigValue("Expert/InitDelayForMassDatapointDrivers");
      if ((oRawValue != null) && (oRawValue != (object)""))
      {
        return (int)oRawValue;
      }
      return 20;
    }
    #endregion

    #region Makro Pfad

    /// <summary>
    /// Returns null if the stored value is not a string.
    /// </summary>
    public string GetMakroPath()
    {
      return (_SettingsManager.GetConfigValue("UserInterface/MakroPath") as string);
    }

    public void SetMakroPath(string path)
    {
      _SettingsManager.SetConfigValue("UserInterface/MakroPath", path);
    }
    #endregion

    #region Project Path

    /// <summary>
    /// Returns the project folder as stored: either the path built in SetDefaultValues or the text
    /// read from the file.
    /// </summary>
    public string GetDefaultProjectPath()
    {
      return (_SettingsManager.GetConfigValue("Project/DefaultPath") as string);
    }

    public void SetDefaultProjectPath(string path)
    {
      _SettingsManager.SetConfigValue("Project/DefaultPath", path);
    }
    #endregion

    #region Properties

    /// <summary>
    /// Convert.ToBoolean on an object maps null to false, so a missing value reports the group as
    /// collapsed. The fallback true is returned only when the conversion throws, for example on
    /// text like "maybe".
    /// </summary>
    public bool GetPropSettingsGroupExpanded()
    {
      bool result = true;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("PropertyGroupState/PropertyGroupSettingsElapsed"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
      return result;
    }

    /// <summary>
    /// The key name ends in "Elapsed". Setters and getters for all six groups must use these exact
    /// names.
    /// </summary>
    public void SetPropSettingsGroupExpanded(bool IsExpanded)
    {
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupSettingsElapsed", IsExpanded);
    }

    /// <summary>
    /// Same conversion and fallback as GetPropSettingsGroupExpanded, for the Alignment group, whose
    /// default is false.
    /// </summary>
    public bool GetPropAlignmentGroupExpanded()
    {
      bool result = true;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("PropertyGroupState/PropertyGroupAlignmentElapsed"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
      return result;
    }

    public void SetPropAlignmentGroupExpanded(bool IsExpanded)
    {
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupAlignmentElapsed", IsExpanded);
    }

    /// <summary>
    /// Same conversion and fallback as GetPropSettingsGroupExpanded, for the Look group.
    /// </summary>
    public bool GetPropLookGroupExpanded()
    {
      bool result = true;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("PropertyGroupState/PropertyGroupLookElapsed"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
      return result;
    }

    public void SetPropLookGroupExpanded(bool IsExpanded)
    {
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupLookElapsed", IsExpanded);
    }

    /// <summary>
    /// Same conversion and fallback as GetPropSettingsGroupExpanded, for the Component group.
    /// </summary>
    public bool GetPropComponentGroupExpanded()
    {
      bool result = true;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("PropertyGroupState/PropertyGroupComponentElapsed"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
      return result;
    }

    public void SetPropComponentGroupExpanded(bool IsExpanded)
    {
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupComponentElapsed", IsExpanded);
    }

    /// <summary>
    /// Same conversion and fallback as GetPropSettingsGroupExpanded, for the Page group.
    /// </summary>
    public bool GetPropPageGroupExpanded()
    {
      bool result = true;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("PropertyGroupState/PropertyGroupPageElapsed"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
      return result;
    }

    public void SetPropPageGroupExpanded(bool IsExpanded)
    {
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupPageElapsed", IsExpanded);
    }

    /// <summary>
    /// Same conversion and fallback as GetPropSettingsGroupExpanded, for the Rights group, whose
    /// default is false.
    /// </summary>
    public bool GetPropRightsGroupExpanded()
    {
      bool result = true;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("PropertyGroupState/PropertyGroupRightsElapsed"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
      return result;
    }

    public void SetPropRightsGroupExpanded(bool IsExpanded)
    {
      _SettingsManager.SetConfigValue("PropertyGroupState/PropertyGroupRightsElapsed", IsExpanded);
    }
    #endregion

    #region Graphic

    /// <summary>
    /// The direct bool unboxing throws on null or a non-bool value. In that case the exception is
    /// logged and true is returned.
    /// </summary>
    public bool GetGraphicOptimization()
    {
      bool bMode = true;

      try
      {
        bMode = (bool)_SettingsManager.GetConfigValue("Common/GraphicOptimization");
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return bMode;
    }

    public void SetGraphicOptimization(bool bMode)
    {
      try
      {
        _SettingsManager.SetConfigValue("Common/GraphicOptimization", bMode);
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
    }
    #endregion

    #region Property Grid

    /// <summary>
    /// Returns false when the stored flag cannot be unboxed as a bool.
    /// </summary>
    public bool GetBrushEditorCenterFlag()
    {
      bool bCenter = false;
      try
      {
        bCenter = (bool)_SettingsManager.GetConfigValue("UserInterface/CenterBrushEditor");
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return bCenter;
    }

    public void SetBrushEditorCenterFlag(bool bCenter)
    {
      try
      {
        _SettingsManager.SetConfigValue("UserInterface/CenterBrushEditor", bCenter);
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
    }

    /// <summary>
    /// Returns true when the stored value cannot be unboxed as a bool, which matches the default
    /// from SetDefaultValues.
    /// </summary>
    public bool GetSolutionFileUploadSetting()
    {
      bool bValue = true;

      try
      {
        bValue = (bool)_SettingsManager.GetConfigValue("SolutionInfoFileUpload");
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
      return bValue;
    }

    public void SetSolutionFileUploadSetting(bool b)
    {
      try
      {
        _SettingsManager.SetConfigValue("SolutionInfoFileUpload", b);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }
    #endregion

    #region MainWindowState
    public SydefenWindowState GetMainWindowState()
    {
      // SetDefaultValues sets no value for this key, and this method has no try block. If the
      // value is null or not a SydefenWindowState, the unboxing throws to the caller.
      SydefenWindowState result = (SydefenWindowState)_SettingsManager.GetConfigValue("Common/AutoStart/WindowState");
      return result;
    }
    #endregion

    /// <summary>
    /// Returns the list of the last connected download servers
    /// </summary>
    public List<WindowDiscoveryData> GetDownLoadServerList()
    {
      // A null stored value passes the cast and is returned as null. That can happen after file
      // loading reads a null list.
      return (List<WindowDiscoveryData>)_SettingsManager.GetConfigValue("Common/ServerDiscovery/Download");
    }
    /// <summary>
    /// Update the list of the last connected download servers
    /// </summary>
    public void SetDownloadServerList(List<WindowDiscoveryData> serverList)
    {
      _SettingsManager.SetConfigValue("Common/ServerDiscovery/Download", serverList);
    }
    /// <summary>
    /// Returns the list of the last connected upload servers
    /// </summary>
    public List<WindowDiscoveryData> GetUpLoadServerList()
    {
      // Same cast and null behaviour as GetDownLoadServerList, for the upload key.
      return (List<WindowDiscoveryData>)_SettingsManager.GetConfigValue("Common/ServerDiscovery/Upload");
    }
    /// <summary>
    /// Update the list of the last connected upload servers
    /// </summary>
    public void SetUploadServerList(List<WindowDiscoveryData> serverList)
    {
      _SettingsManager.SetConfigValue("Common/ServerDiscovery/Upload", serverList);
    }
    /// <summary>
    /// Falls back to false, even though the default is true, but only when Convert.ToBoolean throws
    /// on the stored value.
    /// </summary>
    public bool GetAutoSaveBeforeRun()
    {
      bool result = false;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("Common/AutoSave/SaveBeforeRun"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
      return result;
    }
    public void SetAutoSaveBeforeRun(bool bSave)
    {
      _SettingsManager.SetConfigValue("Common/AutoSave/SaveBeforeRun", bSave);
    }

    public void SetAutoSaveBeforeSimulationOn(bool bSave)
    {
      _SettingsManager.SetConfigValue("Common/AutoSave/SaveBeforeSimulationOn", bSave);
    }

    /// <summary>
    /// Same conversion and false fallback as GetAutoSaveBeforeRun, for the simulation key.
    /// </summary>
    public bool GetAutoSaveBeforeSimulationOn()
    {
      bool result = false;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("Common/AutoSave/SaveBeforeSimulationOn"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
      return result;
    }



    /// <summary>
    /// Returns the "Project/CreateProjectPath" flag converted with Convert.ToBoolean. A conversion
    /// error is logged, and true is returned.
    /// </summary>
    public bool GetSimpleUIMode()
    {
      bool result = true;
      try
      {
        result = Convert.ToBoolean(_SettingsManager.GetConfigValue("Project/CreateProjectPath"));
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }

      return result;
    }
    public SydefenApplicationMainUIType GetEditorUIType()
    {
      // Unboxes directly, so the key must hold a SydefenApplicationMainUIType. Both the default
      // and the file loader store one.
      SydefenApplicationMainUIType result = (SydefenApplicationMainUIType)_SettingsManager.GetConfigValue("UserInterface/UIType");
      return result;
    }
    public void SetEditorUIType(SydefenApplicationMainUIType uitype)
    {
      _SettingsManager.SetConfigValue("UserInterface/UIType", uitype);
    }

    public LookAndFeelStyle GetLookAndFeel()
    {
      // Same rule as GetEditorUIType: the stored object must be a boxed LookAndFeelStyle, or the
      // cast throws to the caller.
      LookAndFeelStyle result = (LookAndFeelStyle)_SettingsManager.GetConfigValue("UserInterface/LookAndFeel");
      return result;
    }
    public void SetLookAndFeel(LookAndFeelStyle lfs)
    {
      _SettingsManager.SetConfigValue("UserInterface/LookAndFeel", lfs);
    }

    public string GetSkinName()
    {
      // Convert.ToString returns the empty string for a null stored value, so this never returns
      // null.
      string sSkinName = Convert.ToString(_SettingsManager.GetConfigValue("UserInterface/SkinName"));
      return sSkinName;
    }

    public void SetSkinName(string sSkinName)
    {
      _SettingsManager.SetConfigValue("UserInterface/SkinName", sSkinName);
    }

    public string GetRelevantWpfSkinName()
    {
      // Removes every space from the stored skin name. For example, the default "The Bezier"
      // becomes "TheBezier".
      string sWpfSkinName = Convert.ToString(_SettingsManager.GetConfigValue("UserInterface/SkinName")).Replace(" ", "");
      return sWpfSkinName;
    }

    public bool IsVerboseActive()
    {
      // The static object Equals compares by value. A stored boxed TraceLevel.Verbose gives true,
      // while the text "Verbose" or a plain int gives false.
      return Equals(_SettingsManager.GetConfigValue("Common/Logging/LogLevel"), TraceLevel.Verbose);
    }

    public bool GetUndoRedoActive()
    {
      // Unboxes directly. Both the default and Convert.ToBoolean in the file loader store a bool,
      // so the cast succeeds for those values.
      return (bool)_SettingsManager.GetConfigValue("Common/UndoRedo/Activate");
    }

    public void SetUndoRedoActive(bool bActivate)
    {
      _SettingsManager.SetConfigValue("Common/UndoRedo/Activate", bActivate);
    }

    public double GetGridOpacity()
    {
      return Convert.ToDouble(_SettingsManager.GetConfigValue("PageDesigner/Grid/Opacity"));
    }
    public void SetGridOpacity(double dOpacity)
    {
      _SettingsManager.SetConfigValue("PageDesigner/Grid/Opacity", dOpacity);
    }

    public System.Drawing.Color GetGridColor()
    {
      // The key must hold a System.Drawing.Color. Both the default and the file loader's
      // Color.FromArgb store one.
      return (System.Drawing.Color)_SettingsManager.GetConfigValue("PageDesigner/Grid/GridColor");
    }

    public void SetGridColor(System.Drawing.Color cGridColor)
    {
      _SettingsManager.SetConfigValue("PageDesigner/Grid/GridColor", cGridColor);
    }


    public bool GetUseGrid()
    {
      // Convert.ToBoolean maps a null stored value to false.
      return Convert.ToBoolean(_SettingsManager.GetConfigValue("PageDesigner/Grid/UseGrid"));
    }

    public void SetUseGrid(bool bUseGrid)
    {
      _SettingsManager.SetConfigValue("PageDesigner/Grid/UseGrid", bUseGrid);
    }

    public bool GetSnapToGrid()
    {
      // Same conversion as GetUseGrid: a null stored value reads as false.
      return Convert.ToBoolean(_SettingsManager.GetConfigValue("PageDesigner/Grid/SnapToGrid"));
    }

    public void SetSnapToGrid(bool bSnapToGrid)
    {
      _SettingsManager.SetConfigValue("PageDesigner/Grid/SnapToGrid", bSnapToGrid);
    }

    public int GetGridX()
    {
      // A null stored value converts to 0.
      return Convert.ToInt32(_SettingsManager.GetConfigValue("PageDesigner/Grid/GridSpacingX"));
    }

    public void SetGridX(int width)
    {
      _SettingsManager.SetConfigValue("PageDesigner/Grid/GridSpacingX", width);
    }

    /// <summary>
    /// load all pages
    /// </summary>
    public bool LoadAllPages()
    {
      // After UpdateConfigValuesFromFile this is true, because that method forces the key. It
      // changes only through SetLoadAllPages.
      return Convert.ToBoolean(_SettingsManager.GetConfigValue("Common/Autostart/LoadAllPagesInEditor"));
    }

    public void SetLoadAllPages(bool bValue)
    {
      _SettingsManager.SetConfigValue("Common/Autostart/LoadAllPagesInEditor", bValue);
    }

    /// <summary>
    /// Creates Backup files
    /// </summary>
    public bool GetCreateBackupFiles()
    {
      // Unboxes directly, so a null or non-bool stored value throws to the caller.
      return (bool)_SettingsManager.GetConfigValue("Common/BackupMechanism/CreateBackups");
    }

    /// <summary>
    /// Default skin for new projects
    /// </summary>
    public string GetDefaultWpfSkinForNewProject()
    {
      // A direct cast to string lets null through but throws if the key holds any other type.
      return (string)_SettingsManager.GetConfigValue("UserInterface/DefaultWpfSkinForNewProject");
    }

    /// <summary>
    /// Default skin for new projects
    /// </summary>
    public void SetDefaultWpfSkinForNewProject(string FullThemeName)
    {
      _SettingsManager.SetConfigValue("UserInterface/DefaultWpfSkinForNewProject", FullThemeName);
    }


    /// <summary>
    /// Returns true when the connections of the pages should be established when the page is loaded.
    /// This is the old behaviour of the Sydefen application.
    /// </summary>
    public bool GetOldStyleConnections()
    {
      // Convert.ToBoolean maps a null stored value to false, which selects the other connection
      // behaviour.
      return Convert.ToBoolean(_SettingsManager.GetConfigValue("Common/Autostart/CreateConnectionsAsInOldSydefen"));
    }

    /// <summary>
    /// Sets the behaviour of the creation of the connections of the pages.
    /// This is to change between the old and the new behaviour.
    /// </summary>
    public void SetOldStyleConnections(bool bEnable)
    {
      _SettingsManager.SetConfigValue("Common/Autostart/CreateConnectionsAsInOldSydefen", bEnable);
    }

    /// <summary>
    /// Returns true if the autosave is active.
    /// </summary>
    public bool GetAutosave()
    {
      // A null stored value reads as false, which means autosave is off.
      return Convert.ToBoolean(_SettingsManager.GetConfigValue("Common/AutoSave/Active"));
    }

    /// <summary>
    /// Interval of autosave in minutes.
    /// </summary>
    public int GetAutosaveInterval()
    {
      // Convert.ToInt32 on the stored decimal rounds to the nearest integer, with ties going to
      // the even number. For example, 15.5 gives 16 and 14.5 gives 14.
      return Convert.ToInt32(_SettingsManager.GetConfigValue("Common/AutoSave/Interval"));
    }

    /// <summary>
    /// Returns true if no autosave message should displayed.
    /// </summary>
    public bool GetSilentAutosave()
    {
      // Handles both stored forms: the default bool false, and the int 0 or 1 written by file
      // loading, where 1 gives true.
      return Convert.ToBoolean(_SettingsManager.GetConfigValue("Common/AutoSave/SilentSaving"));
    }
  }
}
