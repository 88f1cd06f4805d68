using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;



using Microsoft.Win32;

using Sydefen.Definitions;

namespace Sydefen.Utils
{

  /// <summary>
  /// Funktionen zum Betriebssystem
  /// </summary>

  public class OSFunctions
  {
    /// <summary>
    /// Prüft, ob das Betriebssystem Windows NT, 2000, XP oder 2003 ist
    /// </summary>
    /// <returns>
    /// true, wenn es sich um eines dieser Systeme handelt
    /// </returns>

    public static bool IsOSNT2000XP2003()
    {
      bool bResult = false;

      // Major version 5 or lower covers NT up to XP and Server 2003 (5.0–5.2). Vista and later
      // report 6 or higher and return false.
      if( Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major <= 5 )
      {
        bResult = true;
      }

      return bResult;
    }
  }

  /// <summary>
  /// Funktionssammlung für Funktionen, die sich auf den Prozeß beziehen
  /// </summary>

  public class ProcessHelper
  {
    private ProcessHelper()
    { }

    /// <summary>
    /// Kill all the processes which name is ExeName
    /// </summary>
    /// <param name="ExeName">
    /// Name of the process to kill
    /// </param>
    /// <param name="bOtherProcess">
    /// only other processes as the current one are allowed or the current one
    /// </param>

    public static void KillProcess( string ExeName, bool bOtherProcess = true )
    {
      // The extension and blanks are stripped because processes are looked up by their bare name,
      // e.g. "C:\x\Editor.exe" becomes "EDITOR".
      string sName = Path.GetFileNameWithoutExtension( ExeName ).Trim().ToUpper();
      Process[] processCollection = Process.GetProcessesByName( sName );

      if( processCollection != null )
      {
        foreach( Process p in processCollection )
        {
          // With bOtherProcess true, every matching process except this one is killed. With false,
          // only the current process is killed, and only if its name matches ExeName.
          if( bOtherProcess )
          {
            // An exception from Kill leaves this method, so later matches in the array are not
            // reached.
            if( Process.GetCurrentProcess().Id != p.Id ) { p.Kill(); }
          }
          else
          {
            if( Process.GetCurrentProcess().Id == p.Id ) { p.Kill(); }
          }
        }
      }
    }

    /// <summary>
    /// counts the other running processes with the same name
    /// </summary>
    /// <param name="ExeName">
    /// name of the exe
    /// </param>
    /// <returns>
    /// number of other running instances
    /// </returns>

    public static int AlreadyRunning( string ExeName )
    {
      int iRunning = 0;

      try
      {
        // The whole process list is compared in upper case. The current process is excluded, so 0
        // means no other instance.
        Process[] Processes = Process.GetProcesses();
        string Name = Path.GetFileNameWithoutExtension( ExeName ).Trim().ToUpper();

        foreach( Process Program in Processes )
        {
          string PName = Program.ProcessName.Trim().ToUpper();
          if( PName == Name )
          {
            if( Process.GetCurrentProcess().Id != Program.Id )
            {
              iRunning++;
            }
          }
        }
      }
      catch( Exception exc )
      {
        // Errors are only traced. The count reached so far is returned, so 0 can also mean that
        // listing failed.
        Sydefen.Definitions.SimpleTrace.Error( exc.ToString() );
      }

      return iRunning;
    }
  }

  /// <summary>
  /// Daten, die bei Start des EISBÄR-Betriebspersonalsystem
  /// durch die Cmd-Zeile übergeben werden können
  /// </summary>

  public class EditorProgramArguments : AProgramArguments
  {
    private string[] _Args;
    private bool _EnableLogging;

    /// <summary>
    /// Übergebene Argumente 
    /// </summary>

    public string[] Arguments { get { return _Args; } }

    #region AProgramArguments Members

    /// <summary>
    /// Parsen der übergebenen Parameter
    /// </summary>
    /// <param name="args">
    /// Parameter wie sie von der Cmd-Zeile übergeben wurden
    /// </param>
    public override void Parse( string[] args )
    {
      // The raw array is kept even when null, so Arguments can return null.
      _Args = args;                      // Übergebene Parameter

      if( args != null )
      {
        for( int i = 0; i < args.GetLength( 0 ); i++ )
        {
          // Switches match case-insensitively. The project name is stored upper-cased as well,
          // e.g. "myproj" becomes "MYPROJ".
          string param = args[ i ].ToUpper().Trim();

          if( param.StartsWith( "/" ) )      // Schalter
          {
            switch( param )
            {
              case "/LOG":
              {
                // A later switch overrides an earlier one: "/LOG /NOLOG" ends with logging off.
                EnableLogging = true;
                break;
              }
              case "/NOLOG":
              {
                EnableLogging = false;
                break;
              }
              default:
              {
                // Unknown switches are only traced, not rejected.
                SimpleTrace.Warning( "Unknown argument: " + param );
                break;
              }
            }
          }
          else                               // Projekt
          {
            // Every argument that is not a switch overwrites Project, so the last one wins.
            Project = param;
          }
        }
      }
    }

    #endregion

    /// <summary>
    /// Das Logging soll in eine Datei erfolgen
    /// </summary>

    public bool EnableLogging
    {
      get { return _EnableLogging; }
      set { _EnableLogging = value; }
    }

  };


  /// <summary>
  /// Helper Class to convert Ascii Codes into a SendKey Statement
  /// </summary>

  public class SendKeysKeyCodeConverter
  {
    readonly System.Collections.Hashtable _SpecialAsciiCodes2SendKeysKeyCode = new System.Collections.Hashtable();

    /// <summary>
    /// Konstruktor
    /// </summary>

    public SendKeysKeyCodeConverter()
    {
      this.ImportKeyCodes( this._SpecialAsciiCodes2SendKeysKeyCode );
    }

    /// <summary>
    /// Import the special Sendkeys
    /// </summary>
    /// <param name="ht">
    /// zu importierende Tabelle
    /// </param>

    private void ImportKeyCodes( System.Collections.Hashtable ht )
    {
      // These characters have special meaning in SendKeys and are wrapped in braces so they are
      // sent literally, e.g. 43 becomes "{+}" instead of the Shift modifier. The keys are boxed
      // uint, so lookups must use a uint because a boxed int of the same value is a different
      // Hashtable key.
      ht.Add( (uint)37, "{%}" );
      ht.Add( (uint)40, "{(}" );
      ht.Add( (uint)41, "{)}" );
      ht.Add( (uint)43, "{+}" );
      ht.Add( (uint)91, "{[}" );
      ht.Add( (uint)93, "{]}" );
      ht.Add( (uint)94, "{^}" );
      ht.Add( (uint)123, "{{}" );
      ht.Add( (uint)125, "{}}" );
      ht.Add( (uint)126, "{~}" );

      // Code 127 is sent as the Delete key. BackSpace (8) is not in the table and goes through the
      // plain character conversion.
      ht.Add( (uint)127, "{DELETE}" );                 // Take care!!! BackSpace is different from Delete
    }

    /// <summary>
    /// Convert an Ascii Code into a SendKeys string
    /// </summary>
    /// <param name="Ascii">
    /// ascii code to convert
    /// </param>
    /// <returns>
    /// converted sendkey as string
    /// </returns>

    public string Convert( uint Ascii )
    {
      if( this._SpecialAsciiCodes2SendKeysKeyCode.Count == 0 || !this._SpecialAsciiCodes2SendKeysKeyCode.ContainsKey( Ascii ) )
      {
        // Codes outside the table are sent as their character, e.g. 65 becomes "A". ToChar throws
        // OverflowException above 0xFFFF.
        return System.Convert.ToString( System.Convert.ToChar( Ascii ) );
      }

      return (string)this._SpecialAsciiCodes2SendKeysKeyCode[ Ascii ];
    }
  }

  /// <summary>
  /// Funktionssammlung für Serialisierungszwecke
  /// </summary>

  public class SerializationFunctions
  {
    /// <summary>
    /// Serialisierung eines Bitmapobjekts in die Base64 Textrepräsentation.
    /// Es wird die von der Bitmap gelieferte Seitenauflösung verwendet!
    /// </summary>
    /// <param name="pBm">
    /// Das zu serialisierende Bitmapobjekt
    /// </param>
    /// <returns>
    /// Die Base64 Textrepräsentation des Bitmapobjekts.
    /// </returns>

    public static string SerializeToBase64( System.Drawing.Bitmap pBm )
    {
      string lStrRep = null;

      try
      {
        using( System.IO.MemoryStream lMemStream = new System.IO.MemoryStream() )
        {
          // The bitmap is always encoded as PNG whatever its source format. Any exception yields
          // null and nothing is traced.
          pBm.Save( lMemStream, System.Drawing.Imaging.ImageFormat.Png );
          lStrRep = System.Convert.ToBase64String( lMemStream.GetBuffer() );
        }
      }
      catch( Exception )
      {
      }

      return lStrRep;
    }

    /// <summary>
    /// De-Serialisierung einer Bitmap von Base64 Text Repräsentation .
    /// </summary>
    /// <param name="pStrRep">
    /// Die zu konvertierende Base64 Text-Repräsentation
    /// des Bitmapobjekts.
    /// </param>
    /// <returns>
    /// Resultierendes Bitmap oder null falls die Konvertierung nicht
    /// möglich war.
    /// </returns>

    public static System.Drawing.Bitmap DeserializeFromBase64(
      string pStrRep )
    {
      System.Drawing.Bitmap lBm = null;

      try
      {
        // The stream is not disposed because a GDI+ Bitmap needs its source stream open for the
        // bitmap's lifetime. Null or invalid Base64 is traced and yields null.
        System.IO.MemoryStream lStream = new System.IO.MemoryStream( System.Convert.FromBase64String( pStrRep ) );
        lBm = new System.Drawing.Bitmap( lStream );
      }
      catch( Exception exc )
      {
        Sydefen.Definitions.SimpleTrace.Error( exc.Message + exc.StackTrace );
      }

      return lBm;
    }

    /// <summary>
    /// Serialize the object and store the serialized content
    /// into a file defined by FileName
    /// </summary>
    /// <param name="FileName">
    /// Filename for serialization
    /// </param>
    /// <param name="o">
    /// object to serialize
    /// </param>
    /// <returns>
    /// Serialisierung verlief Erfolgreich
    /// </returns>

    public static bool SerializeObjectToFile( string FileName, object o )
    {
      bool bSerializeSuccess = true;
      System.IO.TextWriter sw = null;

      try
      {
        // StreamWriter creates or truncates the file before serializing, so a failing Serialize,
        // including a null o, leaves a truncated file and returns false.
        sw = new System.IO.StreamWriter( FileName );
        System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer( o.GetType() );

        ser.Serialize( sw, o );
      }
      catch( System.Exception exc )
      {
        bSerializeSuccess = false;
        SimpleTrace.Error( exc.ToString() );
      }
      finally
      {
        if( sw != null )
        {
          sw.Close();
          sw.Dispose();
        }
      }

      return bSerializeSuccess;
    }

    /// <summary>
    /// deserialize the content of a file and give back the result as
    /// an object. the type which is used for deserializing is type.
    /// this type specifies the resulting object too.
    /// </summary>
    /// <param name="FileName">
    /// Filename for deserialization
    /// </param>
    /// <param name="type">
    /// the type of the source
    /// </param>
    /// <returns>
    /// content of the deserialization
    /// </returns>

    public static object DeserializeObjectFromFile( string FileName, System.Type type )
    {
      object objectToLoad = null;
      System.IO.TextReader sw = null;

      try
      {
        // A missing file returns null without a trace, the same result as a failed
        // deserialization.
        if( System.IO.File.Exists( FileName ) )
        {
          sw = new System.IO.StreamReader( FileName );
          System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer( type );

          objectToLoad = ser.Deserialize( sw );
        }
      }
      catch( System.Exception exc )
      {
        SimpleTrace.Error( exc.ToString() );
      }
      finally
      {
        if( sw != null )
        {
          sw.Close();
          sw.Dispose();
        }
      }

      return objectToLoad;
    }
  }

  /// <summary>
  /// Manager für die globalen Einstellungen des Systems
  /// </summary>

  public class GlobalSettingsManager
  {
    /// <summary>
    /// The keys are paths below the Settings root separated by '/', e.g. "Common/VoIP/Mode".
    /// </summary>
    private readonly System.Collections.Hashtable _ConfigValues = new System.Collections.Hashtable();

    private System.String _ConfigFile = String.Empty;

    private readonly System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();

    /// <summary>
    /// Liefert die aktullen Konfigurationswerte
    /// </summary>
    /// <returns>
    /// Konfigurationswerte
    /// </returns>
    public System.Collections.Hashtable GetConfigValues()
    {
      return _ConfigValues;
    }

    /// <summary>
    /// Liefert den Wert zu einem XML-Pfad
    /// </summary>
    /// <param name="XMLPath">
    /// Pfad
    /// </param>
    /// <returns>
    /// Wert zum Pfad
    /// </returns>
    public System.Object GetConfigValue( System.String XMLPath )
    {
      // A missing or null entry yields String.Empty, so the result is never null.
      System.Object Value = System.String.Empty;

      if( _ConfigValues[ XMLPath ] != null )
      {
        Value = _ConfigValues[ XMLPath ];
      }

      return Value;
    }

    private System.String GetStringConfigValue( System.String XMLPath )
    {
      System.String Value = System.String.Empty;

      if( _ConfigValues[ XMLPath ] != null )
      {
        // If the stored value is not a string, the cast throws InvalidCastException.
        Value = ( System.String )_ConfigValues[ XMLPath ];
      }

      return Value;
    }

    /// <summary>
    /// Setzen von Einstellwerten
    /// </summary>
    /// <param name="htValues">
    /// Einstellwerte
    /// </param>
    public void SetConfigValues( System.Collections.Hashtable htValues )
    {
      // The keys must be strings, or the loop variable cast throws. Existing entries not in
      // htValues are kept, so this merges rather than replaces.
      foreach( System.String objKey in htValues.Keys )
      {
        _ConfigValues[ objKey ] = htValues[ objKey ];
      }
    }

    /// <summary>
    /// Setzen eines Wertes zu einem XML-Pfad.
    /// </summary>
    /// <param name="XMLPath">
    /// Pfad
    /// </param>
    /// <param name="objValue">
    /// Der Wert
    /// </param>
    public void SetConfigValue(
      System.String XMLPath,
      System.Object objValue )
    {
      // Null is ignored, so a key cannot be cleared this way and its previous value stays.
      if( objValue != null )
      {
        _ConfigValues[ XMLPath ] = objValue;
      }
    }

    /// <summary>
    /// Alle Konfigurationswerte werden von der Tabelle in die Datei gespeichert, welche
    /// über die Eigenschaft ConfigFile festgelegt wurde
    /// </summary>
    public void SaveConfigValuesToFile()
    {
      // Ohne Konfigurationswerte wird nichts getan
      if( _ConfigValues.Count == 0 )
      {
        return;
      }

      // Erstellen der ConfigFile, falls sie noch nicht existiert, und laden dieser Datei.
      if( !System.IO.File.Exists( this._ConfigFile ) )
      {
        this.CreateXMLFile();
      }

      // The whole file is loaded first, so values present in the file but not in _ConfigValues
      // survive the save.
      this.OpenXMLFile( this._ConfigFile );

      // Jeden Wert schreiben.
      foreach( string objKey in this._ConfigValues.Keys )
      {
        if( this._ConfigValues[ objKey ] != null )
        {
          // Farben
          if( this._ConfigValues[ objKey ] is System.Drawing.Color )
          {
            // Colors are stored as signed ARGB integers, e.g. opaque red 0xFFFF0000 is written as
            // "-65536".
            System.Drawing.Color colorValue = ( System.Drawing.Color )_ConfigValues[ objKey ];
            this.WriteValueToXmlDoc( objKey, colorValue.ToArgb().ToString() );
          }
          else if( this._ConfigValues[ objKey ] is System.Double )
          {
            System.Double doValue = ( System.Double )this._ConfigValues[ objKey ];
            // Invariant culture writes "1.5" with a dot regardless of the user's locale. Whoever
            // reads it back must parse it invariantly too.
            this.WriteValueToXmlDoc( objKey, doValue.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
          }
          else if( _ConfigValues[ objKey ] is System.Decimal )
          {
            System.Decimal doValue = (System.Decimal)this._ConfigValues[objKey];
            this.WriteValueToXmlDoc(objKey, doValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
          }
          else if( _ConfigValues[ objKey ] is System.DateTime )
          {
            System.DateTime doValue = ( System.DateTime )this._ConfigValues[ objKey ];
            // The invariant DateTime format puts the month first and does not depend on the user's
            // locale.
            this.WriteValueToXmlDoc( objKey, doValue.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
          }
          else if( _ConfigValues[ objKey ] is System.Net.IPAddress )
          {
            System.Net.IPAddress IPAdressValue = ( System.Net.IPAddress )this._ConfigValues[ objKey ];
            this.WriteValueToXmlDoc( objKey, IPAdressValue.ToString() );
          }

          // Wenn das Objekt nicht einer der bisher geprüften Typen ist und kein Werttyp und kein
          // String ist, wird es mit der XMLSerialisierung serialisiert
          else if( _ConfigValues[ objKey ] != null )
          {
            // Reference types other than string, such as lists or custom classes, are stored as
            // XML text inside the node's InnerText. Strings and value types such as int, bool and
            // enums use ToString.
            if( ( !this._ConfigValues[ objKey ].GetType().IsValueType ) && this._ConfigValues[ objKey ].GetType() != typeof( string ) )
            {
              System.Text.StringBuilder sbufValue = new System.Text.StringBuilder();

              // Das zu serialisierende Objekt wird mit dem XmlSerializer serialisiert,
              System.Xml.Serialization.XmlSerializer XmlSerializer = Sydefen.Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer( this._ConfigValues[ objKey ].GetType() );

              System.Xml.XmlWriter XmlWriter = System.Xml.XmlWriter.Create( sbufValue, this.GetXmlWriterSettings() );

              XmlSerializer.Serialize( XmlWriter, ( System.Object )_ConfigValues[ objKey ] );

              // Nun Abspeichern des serialisierten XmlString
              this.WriteValueToXmlDoc( objKey, sbufValue.ToString() );
            }
            else if( null != _ConfigValues[ objKey ] )
            {
              this.WriteValueToXmlDoc( objKey, this._ConfigValues[ objKey ].ToString() );
            }
            else
            {
              this.WriteValueToXmlDoc( objKey, "" );
            }
          }
        }
      }

      SaveXmlDoc();
    }

    /// <summary>
    /// Konfigurations-Datei
    /// </summary>

    public System.String ConfigFile
    {
      get { return this._ConfigFile; }
      set { this._ConfigFile = value; }
    }

    #region privates

    /// <summary>
    /// liefert die xmlReaderSettings
    /// 
    /// Specifies the behavior of the XmlReader.
    /// </summary>
    /// <returns></returns>
    private System.Xml.XmlReaderSettings GetXmlReaderSettings()
    {
      System.Xml.XmlReaderSettings writerSettings = new System.Xml.XmlReaderSettings();
      writerSettings.IgnoreComments = true;
      writerSettings.IgnoreWhitespace = true;
      writerSettings.ConformanceLevel = System.Xml.ConformanceLevel.Auto;
      return writerSettings;
    }

    /// <summary>
    /// liefert die xmlWriterSettings
    /// 
    /// Specifies a set of features to support on the System.Xml.XmlWriter object created
    /// by the System.Xml.XmlWriter.Create method.
    /// </summary>
    /// <returns>
    /// diese settings
    /// </returns>
    private System.Xml.XmlWriterSettings GetXmlWriterSettings()
    {
      System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
      writerSettings.Indent = true;
      writerSettings.ConformanceLevel = System.Xml.ConformanceLevel.Auto;
      // Without the declaration, the embedded XML text starts directly with the root element of
      // the serialized object.
      writerSettings.OmitXmlDeclaration = true;
      return writerSettings;
    }
    #endregion

    #region XML-Profile
    /// <summary>
    /// Einlesen eines serialisierten Wertes aus einer Datei
    /// Wird benötigt um bei einer Konfigurationsdatei nicht für jede XMLNode noch mal die Datei öffnen zu müssen.
    ///
    /// Unmittelbar aus der Konfigurationsdatei - XPath Operator
    /// </summary>
    /// <param name="sXMLPath">Der zu suchende XMLPath.</param>
    /// <param name="tp">Typ eines CollectionType (z.B. List&lt;String&gt; )</param>
    public System.Object ReadObjectValueFromFile( System.String sXMLPath, System.Type tp )
    {
      System.Object objReadLine = null;

      if( System.IO.File.Exists( ConfigFile ) == true )
      {
        try
        {
          // "Settings//path" matches the first descendant at any depth below Settings, not only
          // the exact path, so "VoIP/Mode" would also find Settings/Common/VoIP/Mode. The method
          // reads the xmlDoc that OpenXMLFile loaded. File.Exists only checks the disk, so nothing
          // is found until OpenXMLFile has run.
          System.Xml.XmlNode xmlValue = xmlDoc.SelectSingleNode("Settings" + "//" + sXMLPath);

          // Wenn der Wert gefunden wurde, dann zurück, ansonsten String.Empty
          if( null != xmlValue )
          {
            System.Xml.Serialization.XmlSerializer SerializerRead = new System.Xml.Serialization.XmlSerializer( tp );
            // InnerText holds the XML written by SaveConfigValuesToFile, and tp must be the type
            // that was serialized there.
            objReadLine = SerializerRead.Deserialize( new System.IO.StringReader( xmlValue.InnerText ) );
          }
          else
          {
            // There are three possible results: the deserialized object, String.Empty when the
            // node is absent, and null when the file is missing or an error occurred.
            objReadLine = String.Empty;
          }
        }
        catch( System.Exception exc )
        {
          Sydefen.Definitions.SimpleTrace.Error( exc.ToString() );
        }
      }

      // Alle Programmteile müssen auf NULL überprüfen.
      return objReadLine;
    }

    /// <summary>
    /// Einlesen eines Wertes aus einer Datei
    /// Wird benötigt um bei einer Konfigurationsdatei nicht für jede XMLNode noch mal die Datei öffnen zu müssen.
    ///
    /// Unmittelbar aus der Konfigurationsdatei - XPath Operator
    /// </summary>
    /// <param name="sXMLPath">Der zu suchende XMLPath.</param>
    public System.String ReadValueFromFile( System.String sXMLPath )
    {
      System.String sReadLine = String.Empty;

      if( System.IO.File.Exists( ConfigFile ) == true )
      {
        try
        {
          System.Xml.XmlNode xmlValue = xmlDoc.SelectSingleNode("Settings" + "//" + sXMLPath);

          // Wenn der Wert gefunden wurde, dann zurück, ansonsten String.Empty
          if( null != xmlValue )
          {
            // An existing empty node and a missing node both yield String.Empty.
            sReadLine = xmlValue.InnerText;
          }
          else
          {
            sReadLine = String.Empty;
          }
        }
        catch( System.Exception exc )
        {
          Sydefen.Definitions.SimpleTrace.Error( exc.ToString() );
        }
      }

      // Alle Programmteile müssen auf String.Empty überprüfen.
      return sReadLine;
    }

    /// <summary>
    /// Einlesen eines Wertes aus einer Datei
    /// Wird benötigt um bei einer Konfigurationsdatei nicht für jede XMLNode noch mal die Datei öffnen zu müssen.
    ///
    /// Unmittelbar aus der Konfigurationsdatei - XPath Operator
    /// </summary>
    /// <param name="sXMLPath">Der zu suchende XMLPath.</param>
    public System.String ReadValueFromFileEx( System.String sXMLPath )
    {
      System.String sReadLine = String.Empty;

      if( System.IO.File.Exists( ConfigFile ) == true )
      {
        // Zeilen X des Tags abfragen
        System.Xml.XmlNode xmlValue = xmlDoc.SelectSingleNode("Settings" + "//" + sXMLPath);

        // Wenn der Wert gefunden wurde, dann zurück, ansonsten String.Empty
        if( null != xmlValue )
        {
          sReadLine = xmlValue.InnerText;
        }
        else
        {
          Sydefen.Definitions.SimpleTrace.Warning( "Value not found. Path: " + sXMLPath );
        }
      }
      else
      {
        Sydefen.Definitions.SimpleTrace.Warning( "File not found: " + ConfigFile );
      }

      // Alle Programmteile müssen auf String.Empty überprüfen.
      return sReadLine;
    }

    /// <summary>
    /// In ein XMLDoc schreiben. Notwendig, wenn eine neue Datei erstellt wird
    /// Öffnen der Datei
    /// </summary>
    /// <param name="filename">Name der Datei inkl. Pfad</param>
    public System.Boolean OpenXMLFile( System.String filename )
    {
      System.Boolean bResult = false;

      if( System.IO.File.Exists( ConfigFile ) == false )
      {
        // die Datei erstellen
        CreateXMLFile();
      }

      // Load the ConfigFile
      try
      {
        xmlDoc.Load( ConfigFile );
        bResult = true;
      }
      catch( System.Exception exc )
      {
        Sydefen.Definitions.SimpleTrace.Error( exc.ToString() );
      }

      // if it fails, we recreate
      if( false == bResult )
      {
        // If loading fails, the file is overwritten with an empty Settings document and the
        // earlier content is lost. This second Load is outside the try.
        CreateXMLFile();
        xmlDoc.Load( ConfigFile );
        bResult = true;
      }

      return bResult;
    }

    /// <summary>
    /// XML-Dokument speichern
    /// </summary>
    public void SaveXmlDoc()
    {
      try
      {
        this.xmlDoc.Save( ConfigFile );
      }
      catch( System.Exception exc )
      {
        Sydefen.Definitions.SimpleTrace.Error( exc.ToString() );
      }
    }

    /// <summary>
    /// Schreiben einer serialisierten Liste in den InnerText der XMLNode (ohne Funktion).
    /// </summary>
    /// <param name="sXMLPath">Der XPATH</param>
    /// <param name="o">Die zu serialiserende Liste</param>
    public void WriteListToXmlDoc( System.String sXMLPath, System.Object o )
    {
    }

    /// <summary>
    /// In ein XMLDoc schreiben. Notwendig, wenn eine neue Datei erstellt wird
    /// Schreiben eines Wertes
    /// </summary>
    /// <param name="sXMLPath">Der XPATH</param>
    /// <param name="sValue">Der zu schreibende Wert</param>
    public void WriteValueToXmlDoc( System.String sXMLPath, System.String sValue )
    {
      try
      {
        // This needs a loaded document with a Settings root. Otherwise the failure is only traced
        // and the value is not written.
        System.Xml.XmlNode xmlNode = this.xmlDoc.SelectSingleNode( "Settings" );
        System.Xml.XmlNode xmlSubNode = CreateSubNodes( sXMLPath, xmlNode );
        xmlSubNode.InnerText = sValue;
      }
      catch( System.Exception exc )
      {
        Sydefen.Definitions.SimpleTrace.Error( exc.ToString() );
      }
    }

    /// <summary>
    /// Anlegen der XML-Tags für die Werte
    /// Im XML-Doc muss der Pfad aufgetrennt werden
    /// </summary>
    /// <param name="sXMLPath">Der XPath</param>
    /// <param name="xmlNode">An diesen ein Knoten angehängt werden Knoten.</param>
    private System.Xml.XmlNode CreateSubNodes( System.String sXMLPath, System.Xml.XmlNode xmlNode )
    {
      char cTrennzeichen = '/';
      // Each '/'-separated segment becomes one element level. For example, "Common/VoIP/Mode"
      // yields Settings/Common/VoIP/Mode, and the last node receives the value. Segments are used
      // both as element names and as relative XPath, so each must be a plain XML name.
      String[] lstTrennzeichen = sXMLPath.Split( cTrennzeichen );

      // Da dieser Part Generisch ist, müssen hier die Tags angelegt werden, wenn sie nicht exisetieren.
      // Beachtenswert :Beim XMLWriter darf der öffnende Tag nicht mehrfach bestehen!!

      // Hier legen wir nun die für diesen Part notwendigen Tags an.
      System.Xml.XmlNode xmlCreateNode = xmlNode.SelectSingleNode(lstTrennzeichen[0]);
      if( null == xmlCreateNode )
      {
        xmlCreateNode = xmlDoc.CreateNode( System.Xml.XmlNodeType.Element,
                                           lstTrennzeichen[ 0 ],
                                           null );
      }

      // AppendChild on a node that is already a child moves it to the last position among its
      // siblings, so no duplicate element is created.
      xmlNode.AppendChild(xmlCreateNode);
      xmlNode = xmlNode.SelectSingleNode(lstTrennzeichen[0]);

      for( int i = 1; i <= lstTrennzeichen.GetUpperBound( 0 ); i++ )
      {
        xmlCreateNode = xmlNode.SelectSingleNode( lstTrennzeichen[ i ] );
        if( null == xmlCreateNode )
        {
          xmlCreateNode = xmlDoc.CreateNode( System.Xml.XmlNodeType.Element,
                                             lstTrennzeichen[ i ],
                                             null );
        }

        xmlNode.AppendChild( xmlCreateNode );
        xmlNode = xmlNode.SelectSingleNode( lstTrennzeichen[ i ] );
      }

      return xmlNode;
    }

    /// <summary>
    /// Erstellen der XML-Datei
    /// </summary>
    private void CreateXMLFile()
    {
      // Standard -XML-Datei für die Einstellungen erstellen
      System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
      // The new file holds only an empty Settings root. This local document hides the field, so
      // callers must load the file afterwards.
      xmlDoc.LoadXml(string.Format("<Settings></Settings>"));

      try
      {
        String sFile = System.IO.Path.GetDirectoryName( ConfigFile );
        // A missing directory is created. A bare file name has no directory part and lands in the
        // current directory.
        if( !String.IsNullOrEmpty( sFile ) && System.IO.Directory.Exists( sFile ) == false )
        {
          System.IO.Directory.CreateDirectory( sFile );
        }

        xmlDoc.Save( ConfigFile );
      }
      catch( System.Exception exc )
      {
        Sydefen.Definitions.SimpleTrace.Error( exc.ToString() );
      }
    }
    #endregion
    #region Zugriffsfunktionen auf Einstellungswerte
    /// <summary>
    /// Sprache liefern
    /// </summary>
    /// <returns>Sprache</returns>
    public System.Int32 GetConfigLanguage()
    {
      System.Object oLanguage = this.GetConfigValue( "UserInterface/Language" );
      if( oLanguage is System.String )
      {
        // A missing key returns String.Empty, which takes this branch and yields 0, as does
        // unparsable text. A stored type other than string or int makes the cast below throw.
        return StringFunctions.ConvertToInt32( ( System.String )oLanguage );
      }
      return ( System.Int32 )oLanguage;
    }

    /// <summary>
    /// Ob eine laufende Ansage unterbrochen werden kann
    /// </summary>
    /// <returns>sofortige Ansage</returns>
    public Sydefen.Definitions.SpeechModeEnum GetSpeechSetting()
    {
      System.Object oValue = this._ConfigValues["Common/Speech/Mode"];

      if( null != oValue )
      {
        SpeechModeEnum smeValue = SpeechModeEnum.queued;
        Int32 iModeValue = 0;

        try
        {
          // If the conversion fails, the method returns queued.
          iModeValue = System.Convert.ToInt16( oValue );
          smeValue = (SpeechModeEnum)iModeValue;
        }
        catch( System.Exception exc )
        {
          SimpleTrace.Error( exc.ToString() );
        }

        return smeValue;
      }

      return SpeechModeEnum.queued;
    }

    /// <summary>
    /// VoIP active
    /// </summary>
    /// <returns>Voip aktiviert</returns>
    public System.Boolean GetVoipActive()
    {
      // Convert.ToBoolean(null) is false, so a missing key means inactive. A stored string must be
      // "True" or "False".
      return Convert.ToBoolean( _ConfigValues[ "Common/VoIP/Active" ] );
    }

    /// <summary>
    ///  VoIP Aktiv setzen
    /// </summary>
    /// <param name="bValue">true = aktiv</param>
    public void SetVoipActive( System.Boolean bValue )
    {
      _ConfigValues[ "Common/VoIP/Active" ] = bValue;
    }

    /// <summary>
    /// VoIP-Babyphone aktiv?
    /// </summary>
    /// <returns>VoIP-Babyphone aktiv?</returns>
    public System.Boolean GetVoipBabyphoneActive()
    {
      return Convert.ToBoolean( _ConfigValues[ "Common/VoIP/BabyphoneActive" ] );
    }

    /// <summary>
    /// VoIP-Babyphone setzen
    /// </summary>
    /// <param name="bValue">true = aktiv</param>
    public void SetVoipBabyphoneActive( System.Boolean bValue )
    {
      _ConfigValues[ "Common/VoIP/BabyphoneActive" ] = bValue;
    }

    /// <summary>
    /// VoipSettings liefern
    /// </summary>
    /// <returns>VoipSettings</returns>
    public VoIPDef.VoIPSettings GetVoIPSettings()
    {
      VoIPDef.VoIPSettings vsdSettings = new VoIPDef.VoIPSettings();

      vsdSettings.Mode = ( VoIPDef.VoIPSettings.ProxyMode )System.Convert.ToInt32( this.GetConfigValue( "Common/VoIP/Mode" ) );
      vsdSettings.LocalSipIpAddress = this.GetStringConfigValue( "Common/VoIP/SipLocalIpAddress" );
      vsdSettings.LocalSipPort = System.Convert.ToInt32( this.GetConfigValue( "Common/VoIP/SipLocalPort" ) );
      vsdSettings.LocalRtpPort = System.Convert.ToInt32( this.GetConfigValue( "Common/VoIP/RtpLocalPort" ) );
      vsdSettings.SipDisplayName = this.GetStringConfigValue( "Common/VoIP/SipDisplayName" );
      vsdSettings.SipUserID = this.GetStringConfigValue( "Common/VoIP/SipUserId" );
      vsdSettings.DomainName = this.GetStringConfigValue( "Common/VoIP/SipDomainName" );
      vsdSettings.AuthenticationUser = this.GetStringConfigValue( "Common/VoIP/SipAuthenticationUser" );
      // The password is stored as Base64 over the system default code page (see SetVoIPSettings),
      // and both directions must use the same encoding.
      vsdSettings.AuthenticationPwd = StringFunctions.FromBase64(this.GetStringConfigValue( "Common/VoIP/SipAuthenticationPassword" ));
      vsdSettings.RegistrarServerAddress = this.GetStringConfigValue( "Common/VoIP/SipRegistrarServerAddress" );
      vsdSettings.RegistrarServerPort = Convert.ToInt32( this.GetConfigValue( "Common/VoIP/SipRegistrarServerPort" ) );
      vsdSettings.ProxyServerAddress = this.GetStringConfigValue( "Common/VoIP/SipProxyServerAddress" );
      vsdSettings.ProxyServerPort = Convert.ToInt32( this.GetConfigValue( "Common/VoIP/SipProxyServerPort" ) );
      vsdSettings.RegisterExpireInSec = Convert.ToInt32( this.GetConfigValue( "Common/VoIP/SipRegisterExpire" ) );
      vsdSettings.UdpKeepAliveIntervalInSec = Convert.ToInt32( this.GetConfigValue( "Common/VoIP/NatUdpKeepAlive" ) );
      vsdSettings.UseSTUNServer = Convert.ToBoolean( this.GetConfigValue( "Common/VoIP/UseStunServer" ) );
      vsdSettings.STUNServerAddress = this.GetStringConfigValue( "Common/VoIP/StunServerAddress" );
      vsdSettings.STUNServerPort = Convert.ToInt32( this.GetConfigValue( "Common/VoIP/StunServerPort" ) );

      return vsdSettings;
    }

    /// <summary>
    /// VoIPSettings setzen
    /// </summary>
    /// <param name="vsd">VoIPSettings</param>
    public void SetVoIPSettings( VoIPDef.VoIPSettings vsd )
    {
      // Mode is stored as the enum number in text form, while the ports and flags are stored as
      // boxed values. Convert.ToInt32 in GetVoIPSettings accepts both.
      this.SetConfigValue( "Common/VoIP/Mode", ( (int)vsd.Mode ).ToString() );
      // Null strings are not stored because SetConfigValue ignores them, so the previous value
      // stays.
      this.SetConfigValue( "Common/VoIP/SipLocalIpAddress", vsd.LocalSipIpAddress);
      this.SetConfigValue( "Common/VoIP/SipLocalPort", (Object)vsd.LocalSipPort);
      this.SetConfigValue( "Common/VoIP/RtpLocalPort", (Object)vsd.LocalRtpPort);
      this.SetConfigValue( "Common/VoIP/SipDisplayName", vsd.SipDisplayName);
      this.SetConfigValue( "Common/VoIP/SipUserId", vsd.SipUserID);
      this.SetConfigValue( "Common/VoIP/SipDomainName", vsd.DomainName);
      this.SetConfigValue( "Common/VoIP/SipAuthenticationUser", vsd.AuthenticationUser);
      this.SetConfigValue("Common/VoIP/SipAuthenticationPassword", StringFunctions.ToBase64(vsd.AuthenticationPwd));
      this.SetConfigValue( "Common/VoIP/SipRegistrarServerAddress", vsd.RegistrarServerAddress );
      this.SetConfigValue( "Common/VoIP/SipRegistrarServerPort", ( Object )vsd.RegistrarServerPort );
      this.SetConfigValue( "Common/VoIP/SipProxyServerAddress", vsd.ProxyServerAddress );
      this.SetConfigValue("Common/VoIP/SipProxyServerPort", (Object)vsd.ProxyServerPort);
      this.SetConfigValue("Common/VoIP/SipRegisterExpire", (Object)vsd.RegisterExpireInSec);
      this.SetConfigValue("Common/VoIP/NatUdpKeepAlive", (Object)vsd.UdpKeepAliveIntervalInSec);
      this.SetConfigValue( "Common/VoIP/UseStunServer", ( Object )vsd.UseSTUNServer );
      this.SetConfigValue( "Common/VoIP/StunServerAddress", vsd.STUNServerAddress );
      this.SetConfigValue( "Common/VoIP/StunServerPort", ( Object )vsd.STUNServerPort );
    }
    #endregion
    /// <summary>
    /// Läd den Wert für die Datenbankverbindung und gibt diesen zurück
    /// </summary>
    /// <returns>true oder false</returns>
    public bool GetActivateDatabase()
    {
      return Convert.ToBoolean(_ConfigValues["Common/AutoStart/ActivateDatabase"]);
    }
  }

  /// <summary>
  /// Player für Sound- und MP3-Dateien etc.
  /// </summary>

  public class SoundPlayer
  {
    // Konstanten so wie sie beim sndPlaySound verwendet werden
    /// <summary>
    /// Play-Options :
    /// SND_SYNC = 0; // Play synchronously (default)
    /// SND_ASYNC = 0x0001; // Play asynchronously
    /// SND_NODEFAULT = 0x0002; // Silence (!default) if sound not found
    /// SND_MEMORY = 0x0004; // pszSound points to a memory file
    /// SND_LOOP = 0x0008; // Loop the sound until next sndPlaySound
    /// SND_NOSTOP = 0x0010; // Don't stop any currently playing sound
    /// SND_NOWAIT = 0x00002000; // Don't wait if the driver is busy
    /// SND_ALIAS = 0x00010000; // Name is a win.ini alias
    /// SND_ALIAS_ID = 0x00110000; // Name is a predefined sound identifier!
    /// SND_FILENAME = 0x00020000; // name is a filename
    ///  SND_RESOURCE = 0x00040004; // name is a resource name or atom
    /// </summary>
    public enum PlayOptions
    {
      /// <summary>
      /// async, bei default Wert sync
      /// </summary>
      SND_SYNC = 0,

      /// <summary>
      /// optional sync,async, bei default sync
      /// </summary>
      SND_ASYNC = 0x0001,

      /// <summary>
      /// sync, async, bei default async
      /// </summary>
      SND_NODEFAULT = 0x0002,

      /// <summary>
      /// optional sync,async, bei default sync
      /// </summary>
      SND_MEMORY = 0x0004,

      /// <summary>
      /// async, bei default sync
      /// </summary>
      SND_LOOP = 0x0008,

      /// <summary>
      /// sync, async, bei default async
      /// </summary>
      SND_NOSTOP = 0x0010,

      /// <summary>
      /// async, bei default sync
      /// </summary>
      SND_NOWAIT = 0x00002000,

      /// <summary>
      /// optional sync,async, bei default sync
      /// </summary>
      SND_ALIAS = 0x00010000,

      /// <summary>
      /// optional sync,async, bei default sync
      /// </summary>
      SND_ALIAS_ID = 0x00110000,

      /// <summary>
      /// optional sync,async, bei default sync
      /// </summary>
      SND_FILENAME = 0x00020000,

      /// <summary>
      /// optional sync,async, bei default sync
      /// </summary>
      SND_RESOURCE = 0x00040004,
    };

    /// <summary>
    /// Anzahl der zum starten verwendeten Aufrufe
    /// </summary>

    private static Int32 Counter = 0;

    /// <summary>
    /// Zustandsanzeige
    /// </summary>
    private static Boolean PlayerStarted = false;

    /// <summary>
    /// Zustandsanzeige
    /// </summary>
    private static Boolean AlarmON = false;

    /// <summary>
    /// Zustandsanzeige
    /// </summary>
    private static Boolean VoipON = false;

    /// <summary>
    /// gespeicherter Soundfilename für Alarm
    /// </summary>
    private static System.String pszSoundAlarm = null;

    /// <summary>
    /// gespeicherter Soundfilename für Voip
    /// </summary>
    private static System.String pszSoundVoip = null;

    /// <summary>
    /// gespeicherte Optionen für Alarm
    /// </summary>
    private static PlayOptions PlayOptionsAlarm;

    /// <summary>
    /// gespeicherte Optionen für Voip
    /// </summary>
    private static PlayOptions PlayOptionsVoip;

    /// <summary>
    /// PlaySound-Funktion der winmm.lib
    /// </summary>
    /// <param name="pszSound">
    /// name des Sounds
    /// </param>
    /// <param name="hmod">
    /// Modul-Handle
    /// </param>
    /// <param name="fdwSound">
    /// Options
    /// </param>
    /// <returns>
    /// Status
    /// </returns>
    [DllImport( "winmm.dll", EntryPoint = "PlaySoundW", CharSet = CharSet.Unicode )]
    private static extern int PlaySoundW( string pszSound, IntPtr hmod, uint fdwSound );

    /// <summary>
    /// Play the Soundfile
    /// </summary>
    /// <param name="pszSound">
    /// Zu spielendes Soundfile.
    /// </param>
    /// <param name="Options">
    /// System.UInt32 mit bitweise zu verknüpfenden Werten
    /// </param>
    /// <returns>
    /// Status
    /// </returns>

    public static bool PlaySoundAlarm( string pszSound, PlayOptions Options )
    {
      Boolean bSuccess = false;
      int iSuccessPlayResult = 0;

      try
      {
        //Wenn der Player schon gestartet ist, weitere Aufrufe
        // nicht absetzen
        if( false == SoundPlayer.PlayerStarted )
        {
          // Sound nur einmal spielen.
          if( false == SoundPlayer.VoipON )
          {
            iSuccessPlayResult = PlaySoundW( pszSound, System.IntPtr.Zero, Convert.ToUInt32(Options) );
          }

          // PlayerStarted is set even when VoIP suppressed playback, so further alarm calls only
          // raise Counter.
          SoundPlayer.PlayerStarted = true;

          SoundPlayer.AlarmON = true;
          // Daten sichern
          pszSoundAlarm = pszSound;
          PlayOptionsAlarm = Options;
          bSuccess = (iSuccessPlayResult == 1);
        }
        else
        {
          bSuccess = true;
        }
      }
      catch( Exception exc )
      {
        // This cancels the increment below, so a call that threw is not counted.
        SoundPlayer.Counter--;
        SimpleTrace.Error( exc.ToString() );
      }

      SoundPlayer.Counter++;

      return bSuccess;
    }

    /// <summary>
    /// Soundwiedergabe stoppen
    /// </summary>
    /// <returns>
    /// Status
    /// </returns>

    public static bool StopPlayingSoundAlarm()
    {
      Boolean bSuccess = false;

      Int32 iSuccessPlayResult = 0;

      // Counter holds PlaySoundAlarm calls minus StopPlayingSoundAlarm calls. The sound only stops
      // when Counter is 1 or less. For example, after two play calls Counter is 2: the first stop
      // returns true and leaves the alarm running, and the second stop silences it.
      if( SoundPlayer.Counter <= 1 )
      {
        try
        {
          // Sound nur einmal Stoppen.
          if( false == SoundPlayer.VoipON )
          {
            // Calling PlaySound with a null sound stops the current sound. It is skipped while
            // VoIP plays so the call sound keeps going.
            iSuccessPlayResult = SoundPlayer.PlaySoundW( null, System.IntPtr.Zero, Convert.ToUInt32(PlayOptions.SND_ASYNC) );
          }

          bSuccess = (iSuccessPlayResult == 1);

          SoundPlayer.PlayerStarted = false;

          SoundPlayer.AlarmON = false;
        }
        catch( Exception exc )
        {
          SimpleTrace.Error( exc.ToString() );
        }
      }
      else
      {
        bSuccess = true;
      }

      SoundPlayer.Counter--;

      return bSuccess;
    }

    /// <summary>
    /// VoIP Soundfile Wiedergabe
    /// </summary>
    /// <param name="pszSound">
    /// Soundfile als string
    /// </param>
    /// <param name="Options">
    /// Options
    /// </param>
    /// <returns>
    /// Status
    /// </returns>

    public static bool PlaySoundVOIP( string pszSound, PlayOptions Options )
    {
      Boolean bSuccess = false;
      int iSuccessPlayResult = 0;

      try
      {
        // PlaySound plays one sound at a time, so a running alarm is cut off unless Options
        // contain SND_NOSTOP.
        iSuccessPlayResult = PlaySoundW( pszSound, System.IntPtr.Zero, Convert.ToUInt32(Options) );
        SoundPlayer.VoipON = true;

        // Daten sichern (wichtig wenn Alarm dazwischengrätscht :)
        pszSoundVoip = pszSound;
        PlayOptionsVoip = Options;
        bSuccess = ( iSuccessPlayResult == 1 );
      }
      catch( Exception exc )
      {
        SimpleTrace.Error( exc.ToString() );
      }

      return bSuccess;
    }

    /// <summary>
    /// Soundwiedergabe stoppen
    /// </summary>
    /// <returns>
    /// Status
    /// </returns>

    public static bool StopPlayingSoundVOIP()
    {
      Boolean bSuccess = false;

      int iSuccessPlayResult = 0;

      try
      {
        // When the call ends and the alarm is still active, the alarm is restarted with its stored
        // file and options. Otherwise all sound is stopped.
        if( AlarmON )
        {
          // Alarmwiedergabe nach VoIP fortsetzen
          iSuccessPlayResult = PlaySoundW(pszSoundAlarm, System.IntPtr.Zero, Convert.ToUInt32(PlayOptionsAlarm));
        }
        else
        {
          iSuccessPlayResult = SoundPlayer.PlaySoundW( null, System.IntPtr.Zero, Convert.ToUInt32(PlayOptions.SND_ASYNC) );
        }

        bSuccess = ( iSuccessPlayResult == 1 );

        SoundPlayer.VoipON = false;
      }
      catch( Exception exc )
      {
        SimpleTrace.Error( exc.ToString() );
      }

      return bSuccess;
    }
  }

  /// <summary>
  /// Funktionssammmlung für Stringbehandlung
  /// </summary>

  public class SPTools
  {
    /// <summary>
    /// Konstruktor - Don't instantiate me, I'm a static class
    /// </summary>

    public SPTools()
    { }

    /// <summary>
    /// Modifiziert den Kanalnamen entsprechend
    /// Leerzeichen und . durch _
    /// </summary>
    /// <param name="sItemName">
    /// Name des verwendeten Kanal
    /// </param>
    /// <returns>
    /// resultierender umgesetzter Name
    /// </returns>

    public static string GetInOutName( string sItemName )
    {
      // Example: "Hall 1.Door" becomes "Hall_1_Door".
      string sNameAddress = sItemName.Replace( '.', '_' );
      sNameAddress = sNameAddress.Replace( ' ', '_' );
      return sNameAddress;
    }
  }

  /// <summary>
  /// Klasse zum behandeln der Strings
  /// </summary>
  public class StringFunctions
  {
    /// <summary>
    /// replaces some charactersnot allowed in File System
    /// 
    /// these characters:
    /// \ -> _bsl_
    /// / -> _sl_
    /// : -> _dd_
    /// * -> _tms_
    /// ? -> _qm_
    /// " -> _q_
    /// < -> _lt_
    /// > -> _gt_
    /// | -> _pipe_
    /// </summary>
    /// <param name="message">
    /// message to process
    /// </param>
    /// <returns>
    /// cleaned string
    /// </returns>
    public static string ReplaceCharactersNotAllowedInFileSystem( string message )
    {
      // The replacements add only letters and underscores, so their order does not affect the
      // result. For example, "a:b" becomes "a_dd_b".
      return message.
      Replace( @"\", "_bsl_" ).
      Replace( @"/", "_sl_" ).
      Replace( @":", "_dd_" ).
      Replace( @"*", "_tms_" ).
      Replace( @"?", "_qm_" ).
      Replace( "\"", "_q_" ).
      Replace( @"<", "_lt_" ).
      Replace( @">", "_gt_" ).
      Replace( @"|", "_pipe_" );
    }

    /// <summary>
    /// Dekodieren eines Base64 kodierten String in einen normalen unverschlüsselten String.
    /// </summary>
    /// <param name="sEncodedString">der Base64 kodierte String</param>
    /// <returns>der dekodierte normale String.</returns>
    public static System.String FromBase64( System.String sEncodedString )
    {
      System.String sNormal = string.Empty;
      if( (sEncodedString != null) && (sEncodedString.Length > 0) )
      {
        byte[] bs = System.Convert.FromBase64String( sEncodedString );
        // Encoding.Default is the system code page, so characters it cannot represent do not
        // survive a round trip. Invalid Base64 throws FormatException to the caller.
        sNormal = System.Text.Encoding.Default.GetString( bs );
      }
      return sNormal;
    }

    /// <summary>
    /// Kodieren eines normalen Textes in einen Base64 kodierten String.
    /// </summary>
    /// <param name="sRegularString">der zu kodierende normalen (unverschlüsselter) Text</param>
    /// <returns>der Base64 kodierende String</returns>
    public static System.String ToBase64( System.String sRegularString )
    {
      System.String sEncoded = string.Empty;

      if( (sRegularString != null) && (sRegularString.Length > 0) )
      {
        sEncoded =
          System.Convert.ToBase64String( System.Text.Encoding.Default.GetBytes( sRegularString ) );
      }
      return sEncoded;
    }

    /// <summary>
    /// Wandelt den übergebenen sInput entsprechend um:
    /// die Zeichenfolge \r\n (als Text) wird durch einen Zeilenumbruch ersetzt
    /// </summary>
    /// <param name="sInput">Der zu wandelnde sInput</param>
    /// <return>Der gewanlde sInput</return>
    public static String GetWordWrappedString( String sInput )
    {
      // Only the literal four characters backslash, r, backslash, n are replaced. Real CR LF pairs
      // stay as they are.
      String sTemp = sInput.Replace( @"\r\n", System.Environment.NewLine );
      return sTemp;
    }

    /// <summary>
    /// Konvertiert ein uint Array in einen hexadezimalen String.
    /// Z.B: { 0xF7, 0x03, 0x49, 0x04, 0xBB, 0x03, 0x08, 0x01, 0x1E, 0x00 } würde "F7034904BB0308011E00" liefern.
    /// </summary>
    /// <param name="bytesA">Das umzuwandelnde uint Array</param>
    /// <returns>Der hexadezimale String aus den Daten des Arrays.</returns>
    public static String UintArrayToHexString( uint[] bytesA )
    {
      String s = "";

      foreach( UInt32 b in bytesA )
      {
        // X2 gives at least two digits. Larger values give more, e.g. 0x1234 becomes "1234", so
        // each element does not map to a fixed width.
        s += string.Format( "{0:X2}", b );
      }

      return s;
    }

    /// <summary>
    /// Convert a string into an int32 value
    /// Catch the conversion exceptions and throw a trace entry
    /// </summary>
    /// <param name="sValue">
    /// String to convert into an int value
    /// </param>
    /// <returns>
    /// value on success, otherwise returns 0
    /// </returns>
    public static int ConvertToInt32( string sValue )
    {
      int iValue = 0;
      try
      {
        // Convert.ToInt32(null) returns 0. An empty or non-numeric string throws FormatException
        // and also ends with 0.
        iValue = Convert.ToInt32( sValue );
      }
      catch( FormatException fX )
      {
        SimpleTrace.Warning( fX.ToString() );
      }
      catch( OverflowException oX )
      {
        SimpleTrace.Warning( oX.ToString() );
      }

      return iValue;
    }
  }

  /// <summary>
  /// Hilfsfunktionen für Testzwecke
  /// </summary>

  public class TestHelperFunctions
  {
    /// <summary>
    /// Testen od der Eintrag in der "Registry" vorhanden ist um den erweiterten Menüpunkt zu erstellen
    /// </summary>
    /// <returns>
    /// ist er vorhanden? true or false
    /// </returns>

    public static bool CheckForEnablingMenuRegKey()
    {
      // RegistryKey-Objekt anlegen
      Microsoft.Win32.RegistryKey RegOpen;

      // Root wählen
      RegOpen = Microsoft.Win32.Registry.CurrentUser;
      //Sub holen
      RegOpen = RegOpen.OpenSubKey( @"SOFTWARE\TEMP\Baer\", false );
      string[] aryKeys;
      bool bReturn = false;

      // falls Einträge vorhanden...
      if( RegOpen != null )
      {
        // Namen der Werte bestimmen
        aryKeys = RegOpen.GetValueNames();

        for( int i = 0; i < aryKeys.Length; i++ )
        {
          if( aryKeys[ i ] == "EnableExtendedMenu" )
          {
            // The value must be a DWORD. Any other registry type makes the cast throw
            // InvalidCastException out of this method.
            if( ( int )RegOpen.GetValue( aryKeys[ i ] ) == 1 )
            {
              bReturn = true;
              break;
            }
          }
        }
      }

      return bReturn;
    }
  }

  /// <summary>
  /// Eine simple Zeitmessklasse.
  /// Die Zeit wird sekündlich aufsummiert,
  /// kann angehalten, weiter gezählt und gesetzt werden.
  /// </summary>

  public class TimeCounter
  {
    private System.TimeSpan BaseTimeSpan = new System.TimeSpan(0);
    private DateTime dt;

    // Zeitmessung notwendig
    private System.Timers.Timer TimeCounterTimer = new System.Timers.Timer(1000);

    /// <summary>
    /// Konstruktor
    /// </summary>
    public TimeCounter()
    {
      // Eingabe-Timer sezen
      this.TimeCounterTimer.Elapsed += new System.Timers.ElapsedEventHandler( this.TimeCounterTimedEvent );
    }

    /// <summary>
    /// Counter stoppen
    /// </summary>

    public void TimeCounterDispose()
    {
      //Delegate löschen
      this.TimeCounterTimer.Elapsed -= new System.Timers.ElapsedEventHandler( this.TimeCounterTimedEvent );
      // Letzter EventAufruf beim Close
      this.TimeCounterTimer.Close();
    }

    /// <summary>
    /// TimeCount Time jede Sekunde ein Tick
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    private void TimeCounterTimedEvent( object source, System.Timers.ElapsedEventArgs e )
    {
      try
      {
        // altes TimeSpan, sowie neues TimeSpan zusammenaddieren
        BaseTimeSpan = BaseTimeSpan.Add( System.DateTime.Now.Subtract( dt ) );
        dt = System.DateTime.Now;
      }
      catch( System.Threading.ThreadAbortException )
      {
        // Abbruch des Hintergrund-Threads zurücksetzen
        System.Threading.Thread.ResetAbort();
      }
      catch( System.Exception exc )
      {
        SimpleTrace.Error( exc.ToString() );
      }
    }

    /// <summary>
    /// Counter Starten
    /// </summary>
    /// 
    public void Start()
    {
      //wenn noch nicht gestartet, start inkl. Zeitstempel, ansonsten Zeit zurücksetzen und Zeitstempel aktualisieren
      if( !this.TimeCounterTimer.Enabled )
      {
        // Start after Stop resumes and keeps BaseTimeSpan. Start while running clears it to zero.
        dt = System.DateTime.Now;
        this.TimeCounterTimer.Start();
      }
      else
      {
        BaseTimeSpan = new System.TimeSpan(0);
        dt = System.DateTime.Now;
      }
    }

    /// <summary>
    /// Counter stoppen
    /// </summary>
    /// 
    public void Stop()
    {
      this.TimeCounterTimer.Stop();
    }

    /// <summary>
    /// Counter Reset, stoppen + starten
    /// </summary>

    public void Reset()
    {
      if( this.TimeCounterTimer.Enabled )
      {
        this.TimeCounterTimer.Stop();
      }

      BaseTimeSpan = new System.TimeSpan(0);
      dt = System.DateTime.Now;
      TimeCounterTimer.Start();
    }

    /// <summary>
    /// setzt Counter auf gewünschten Stand
    /// </summary>
    /// <param name="ts">
    /// Zeit
    /// </param>
    public void SetValue( TimeSpan ts )
    {
      // dt is not updated, so the next tick adds the time since the previous tick on top of ts.
      this.BaseTimeSpan = ts;
    }

    /// <summary>
    /// liefert Differenzzeit
    /// </summary>
    /// <returns>
    /// Zeit
    /// </returns>
    public TimeSpan GetValue()
    {
      // The value advances only on ticks, so it lags real time by up to about one second.
      return this.BaseTimeSpan;
    }
  } //class
}// namespace
