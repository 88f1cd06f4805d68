/*
 * Saves and restores a MultiIO data container as a text file of tagged sections. Export writes the
 * transport type and then the entry, pre/postfix, filter and settings lists, each behind its tag
 * line. CR and LF inside a record are replaced by escape sequences, so each record stays on one
 * line. Import accepts the sections in any order: a tag line selects which part receives the
 * following lines, and the escapes are reversed. Reading stops at an empty line, the end of input
 * or a rejected line, and the method then throws unless five sections were counted.
 */
namespace Sydefen.Editors
{
  using System;
  using System.IO;
  using Sydefen.Definitions.MultiIO;

  /// <summary>
  /// class to im and exports MultiIO data container to and from ASCII csv file
  /// </summary>
  public class MultiIOExportImport
  {
    /// <summary>
    /// Every tag ends with this marker, and on import any line containing it ends the current
    /// section, so record text must never contain it.
    /// </summary>
    private static string CSV_SECTIONTAG_ADDON = "<DO_NOT_DELETE>";
    /// <summary>
    /// Tag lines therefore read, for example, "TT&lt;DO_NOT_DELETE&gt;".
    /// </summary>
    private static string CSV_TRANSPORTTYPE_TAG = "TT" + CSV_SECTIONTAG_ADDON;
    private static string CSV_MULTIIOENTRYLIST_TAG = "MIOEL" + CSV_SECTIONTAG_ADDON;
    private static string CSV_PREFERENCESENTRY_TAG = "PE" + CSV_SECTIONTAG_ADDON;
    private static string CSV_DATAFILTERENTRYLIST_TAG = "DFEL" + CSV_SECTIONTAG_ADDON;
    private static string CSV_PREPOSTFIXENTRYLIST_TAG = "PPFEL" + CSV_SECTIONTAG_ADDON;

    /// <summary>
    /// formatter for the strings written into the file -> escape characters are substituted 
    /// </summary>
    private MultiIOStringFormatter _Formatter = new MultiIOStringFormatter();

    /// <summary>
    /// ctor
    /// </summary>
    public MultiIOExportImport()
    {
    }

    /// <summary>
    /// exports all settings of multiio to file
    /// </summary>
    /// <param name="Data"></param>
    /// <param name="TransportType"></param>
    /// <param name="tw"></param>
    public void ExportCsvFile(MultiIODataContainer Data, MultiIOTransportTypes TransportType, TextWriter tw)
    {
      // The transport type is written as its enum name so ImportCsvFile can read it back with
      // Enum.Parse.
      tw.WriteLine(CSV_TRANSPORTTYPE_TAG);
      tw.WriteLine(TransportType.ToString());

      tw.WriteLine(CSV_MULTIIOENTRYLIST_TAG);
      string[] lines = Data.EntryList.ToCsvFileLines();
      foreach (string line in lines)
      {
        // Each line is escaped separately; import reverses this with Substitute before
        // LoadCsvLine.
        tw.WriteLine(_Formatter.SubstituteCtrlCharsToEscapeSequence(line, new char[2] { '\r', '\n' }));
      }

      tw.WriteLine(CSV_PREPOSTFIXENTRYLIST_TAG);
      lines = Data.PrePostfixList.ToCsvFileLines();
      foreach (string line in lines)
      {
        tw.WriteLine(_Formatter.SubstituteCtrlCharsToEscapeSequence(line, new char[2] { '\r', '\n' }));
      }

      tw.WriteLine(CSV_DATAFILTERENTRYLIST_TAG);
      lines = Data.FilterList.ToCsvFileLines();
      foreach (string line in lines)
      {
        tw.WriteLine(_Formatter.SubstituteCtrlCharsToEscapeSequence(line, new char[2] { '\r', '\n' }));
      }

      tw.WriteLine(CSV_PREFERENCESENTRY_TAG);
      lines = Data.Settings.ToCsvFileLines();
      foreach (string line in lines)
      {
        tw.WriteLine(_Formatter.SubstituteCtrlCharsToEscapeSequence(line, new char[2] { '\r', '\n' }));
      }
    }

    /// <summary>
    /// importes all settings of multiio from file
    /// </summary>
    /// <param name="StoreTo"></param>
    /// <param name="TransportTypeParam"></param>
    /// <param name="tr"></param>
    public void ImportCsvFile(MultiIODataContainer StoreTo, out MultiIOTransportTypes TransportTypeParam,
                                       TextReader tr)
    {
      // read the MultiIO items in a certain sequence
      int iLine = 1;
      bool b_need_continue = true;
      bool b_need_import = true;
      int nSectionsFound = 0;
      string sCurrentLine = tr.ReadLine();
      iLine++;
      TransportTypeParam = MultiIOTransportTypes.Unused;

      // A blank line or a line that is not a tag ends the import, because only branches that found
      // data set b_need_continue again.
      while ((b_need_continue == true) && (sCurrentLine != null) && (sCurrentLine.Length > 0)) //till end of file or until error occured
      {
        b_need_continue = false; //set to true in all scenarios where there is data available to continue importing (next section and next line)

        // IndexOf finds the tag anywhere within the line.
        if (sCurrentLine.IndexOf(CSV_TRANSPORTTYPE_TAG) != -1)
        {
          nSectionsFound++;

          sCurrentLine = tr.ReadLine();

          if ((sCurrentLine != null) && (sCurrentLine.IndexOf(CSV_SECTIONTAG_ADDON) == -1))
          {
            // An unknown name throws from Enum.Parse and leaves the import.
            TransportTypeParam = (MultiIOTransportTypes)Enum.Parse(typeof(MultiIOTransportTypes), sCurrentLine);
            b_need_continue = true;
            iLine++;
            sCurrentLine = tr.ReadLine();
          }
          else
          {
            // A missing value, or a tag in its place, stops the import because b_need_continue
            // stays false.
            b_need_import = false;
          }

          iLine++;
        }

        else if (sCurrentLine.IndexOf(CSV_MULTIIOENTRYLIST_TAG) != -1)
        {
          nSectionsFound++;

          b_need_continue = true;
          b_need_import = true;
          // The loop leaves sCurrentLine on the next tag, or null, so the outer loop dispatches it
          // without reading again.
          while (b_need_import == true)
          {
            sCurrentLine = tr.ReadLine();
            if ((sCurrentLine != null) && (sCurrentLine.IndexOf(CSV_SECTIONTAG_ADDON) == -1))
            {
              sCurrentLine = _Formatter.Substitute(sCurrentLine, new char[2] { '\r', '\n' });
              // A false result ends the section with the rejected record still in sCurrentLine;
              // the outer loop finds no tag in it and stops.
              b_need_import = StoreTo.EntryList.LoadCsvLine(sCurrentLine, iLine);
            }
            else
            {
              b_need_import = false;
            }

            iLine++;
          }
        }

        else if (sCurrentLine.IndexOf(CSV_PREPOSTFIXENTRYLIST_TAG) != -1)
        {
          nSectionsFound++;

          b_need_continue = true;
          b_need_import = true;
          while (b_need_import == true)
          {
            sCurrentLine = tr.ReadLine();
            if ((sCurrentLine != null) && (sCurrentLine.IndexOf(CSV_SECTIONTAG_ADDON) == -1))
            {
              sCurrentLine = _Formatter.Substitute(sCurrentLine, new char[2] { '\r', '\n' });
              b_need_import = StoreTo.PrePostfixList.LoadCsvLine(sCurrentLine, iLine);
            }
            else
            {
              b_need_import = false;
            }

            iLine++;
          }
        }

        else if (sCurrentLine.IndexOf(CSV_DATAFILTERENTRYLIST_TAG) != -1)
        {
          nSectionsFound++;

          b_need_continue = true;
          b_need_import = true;
          while (b_need_import == true)
          {
            sCurrentLine = tr.ReadLine();
            if ((sCurrentLine != null) && (sCurrentLine.IndexOf(CSV_SECTIONTAG_ADDON) == -1))
            {
              sCurrentLine = _Formatter.Substitute(sCurrentLine, new char[2] { '\r', '\n' });
              b_need_import = StoreTo.FilterList.LoadCsvLine(sCurrentLine, iLine);
            }
            else
            {
              b_need_import = false;
            }

            iLine++;
          }
        }

        else if (sCurrentLine.IndexOf(CSV_PREFERENCESENTRY_TAG) != -1)
        {
          nSectionsFound++;

          b_need_continue = true;
          b_need_import = true;
          while (b_need_import == true)
          {
            sCurrentLine = tr.ReadLine();
            if ((sCurrentLine != null) && (sCurrentLine.IndexOf(CSV_SECTIONTAG_ADDON) == -1))
            {
              sCurrentLine = _Formatter.Substitute(sCurrentLine, new char[2] { '\r', '\n' });
              b_need_import = StoreTo.Settings.LoadCsvLine(sCurrentLine, iLine);
            }
            else
            {
              b_need_import = false;
            }

            iLine++;
          }
        }
      }

      // handle errors
      if (nSectionsFound != 5)
      {
        // Sections are counted, not checked by name: a file with one section twice and another
        // missing still passes, while all five plus a repeat throws. Records already loaded stay
        // in StoreTo even when this throws.
        throw new Exception("csv file could not be parsed correctly. File does not include all needed sections!");
      }
    }
  }
}
