/*
 * View model for a scrolling log view that keeps at most MaxLines text lines. Data packets add a
 * line, set the pause flag, replace all lines, clear everything, or set a filter. When AppendOnTop
 * is true, a reversed copy of the lines is rebuilt after each change so the newest line comes
 * first. LineCol and LineColRev return the stored lines or, when SearchText is not empty, a reused
 * collection holding only the lines that contain it. LogWithTimeStamp, AppendOnTop and MaxLines
 * live in registered properties and are set through TriggerValue.
 */
using System;
using System.Collections.Generic; 
using DevExpress.Xpf.CodeView; 
using Sydefen.ComponentModel; 
using Sydefen.DataPackets; 
using Sydefen.DataPackets.SpNetLogger; 
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using System.Collections.ObjectModel; 
using System.Linq; 
using System.Windows; 

namespace Sydefen.ComponentProvider.ViewModelVisible.SpNetLogger
{
  public class SpNetLoggerViewModel : SydefenVisibleComponentViewModel
  {
    public bool                           LogWithTimeStamp
    {
      get { return (bool)GetValue("LogWithTimeStamp"); }
      set { SetValue("LogWithTimeStamp", value); }
    }

    public bool                           AppendOnTop
    {
      get { return (bool)GetValue("AppendOnTop"); }
      set { SetValue("AppendOnTop", value); }
    }

    public int                 MaxLines
    {
      get { return (int)GetValue("MaxLines"); }
      set { SetValue("MaxLines", value); }
    }

    public override void InitStaticProperties()
    {
      base.InitStaticProperties();
      AddProperty("LogWithTimeStamp", typeof(bool), 0x200, true);
      AddProperty("AppendOnTop", typeof(bool), 0x200, false);
      // Registered with a default of 200 lines, the same number TriggerValue falls back to for
      // input it cannot parse.
      AddProperty("MaxLines", typeof(Int32), 0x200, 200);
      BackgroundBrush = SydefenBrushes.White;
      TextFormat.FontAlignment = TextAlignment.Left;
    }


    public ObservableCollection<string>   LineCol
    {
      get
      {
        // Filtering uses string.Contains, which is case-sensitive: with the filter "err", a line
        // "Error" is not shown.
        if ( !string.IsNullOrEmpty(_SearchText) )
        {
          IEnumerable<string> tmpLineCol = _LineCol.Where(x => x.Contains(_SearchText));
          // The same _SearchTmp instance is cleared and refilled on every read, so a filtered view
          // returned earlier changes with it.
          _SearchTmp.Clear();
          _SearchTmp.AddRange(tmpLineCol);
          return _SearchTmp;
        }

        return _LineCol;
      }
    }

    public string                         SearchText
    {
      get { return _SearchText; }
      set
      {
        _SearchText = value;
        OnPropertyChanged("SearchText");
        // Only the collection for the current display order is raised.
        if ( AppendOnTop )
          OnPropertyChanged("LineColRev");
        else
          OnPropertyChanged("LineCol");
      }
    }

    public ObservableCollection<string> LineColRev
    {
      get
      {
        if ( !string.IsNullOrEmpty(_SearchText) )
        {
          IEnumerable<string> tmpLineCol = _LineColRev.Where(x => x.Contains(_SearchText));
          _SearchTmpRev.Clear();
          _SearchTmpRev.AddRange(tmpLineCol);
          return _SearchTmpRev;
        }

        return _LineColRev;
      }
    }


    public override void DataReceivedFromComponentModel(SydefenDataPacket value)
    {
      base.DataReceivedFromComponentModel(value);

      try
      {
        SpNetLoggerDataPacket dataPacket = value as SpNetLoggerDataPacket;
        if ( dataPacket != null )
        {
          switch ( dataPacket.Action )
          {
            case SpNetLoggerAction.AddText:
              AddDataToCollection(dataPacket.LogTextLine);
              break;

            case SpNetLoggerAction.UpdateText:
              // While paused, AddDataToCollection drops incoming lines rather than queueing them.
              _Pause = dataPacket.Pause;
              break;

            case SpNetLoggerAction.SetText:
              // SetText replaces the whole content with the packet's lines.
              _LineCol.Clear();
              foreach ( string line in dataPacket.CurrentLogText )
              {
                _LineCol.Add(line);
              }

              if ( AppendOnTop )
              {
                // The reversed copy is a new instance, so LineColRev must be raised for bindings
                // to pick it up.
                _LineColRev = new ObservableCollection<string>(GetReversedList(_LineCol));
                OnPropertyChanged("LineColRev");
              }
              else
              {
                OnPropertyChanged("LineCol");
              }

              _Pause = dataPacket.Pause;
              break;

            case SpNetLoggerAction.Clear:
              // All four collections are emptied so that neither display order nor a filtered view
              // keeps old lines.
              if ( _LineCol != null )
                _LineCol.Clear();
              if (_LineColRev != null)
                _LineColRev.Clear();
              if ( _SearchTmp != null )
                _SearchTmp.Clear();
              if (_SearchTmpRev != null)
                _SearchTmpRev.Clear();
              if ( AppendOnTop )
                OnPropertyChanged("LineColRev");
              else
                OnPropertyChanged("LineCol");
              break;

            case SpNetLoggerAction.FilterText:
              SearchText = dataPacket.FilterText;
              break;
          }
        }
      }
      catch (Exception exc )
      {
        SimpleTrace.Error(exc.ToString());
      }
    }


    private void AddDataToCollection(string LogLine)
    {
      if (_Pause)
        return;

      if (_LineCol.Count>=MaxLines)
      {
        _LineCol.RemoveAt(0);
      }


      _LineCol.Add(LogLine);

      if ( AppendOnTop )
      {
        // Rebuilding copies every stored line, so each added line costs time in proportion to the
        // stored count.
        _LineColRev = new ObservableCollection<string>(GetReversedList(_LineCol));
        OnPropertyChanged("LineColRev");
      }
      else
      {
        OnPropertyChanged("LineCol");
      }
    }

    private List<string> GetReversedList(ObservableCollection<string> lines)
    {
      List<string> ret = lines.ToList();
      ret.Reverse();
      return ret;
    }

    public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
    {
      bool ret = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

      try
      {
        // These names are handled only when the base has not already accepted the value.
        if ( !ret )
        {
          switch ( sInternalPropertyName )
          {
            case "LogWithTimeStamp":
              ret = true;
              // Convert.ToBoolean accepts bool values and strings such as "True". Other text
              // throws, and the result becomes false.
              LogWithTimeStamp = Convert.ToBoolean(Value);
              break;
            case "AppendOnTop":
              ret = true;
              AppendOnTop = Convert.ToBoolean(Value);
              break;
            case "MaxLines":
              int maxlines;
              // The text of Value is parsed: "-50" becomes 50 through Math.Abs, and text that is
              // not a number gives 200. A null Value throws and is reported as false.
              if ( Int32.TryParse(Value.ToString(), out maxlines) )
                MaxLines = Math.Abs(maxlines);
              else
                MaxLines = 200;

              // Stored lines are cleared after every MaxLines change.
              _LineCol.Clear();
              ret = true;
              break;
          }
        }
      }
      catch (Exception exc)
      {
        ret = false;
        SimpleTrace.Error(exc.ToString());
      }

      return ret;
    }


    /// <summary>
    ///  Daten Store-Array
    /// </summary>
    private ObservableCollection<string>  _LineCol = new ObservableCollection<string>();
    private ObservableCollection<string>  _SearchTmp = new ObservableCollection<string>();
    private string                        _SearchText = string.Empty;

    /// <summary>
    /// Assigned only when a line is added or text is set while AppendOnTop is true.
    /// </summary>
    private ObservableCollection<string> _LineColRev;
    private ObservableCollection<string> _SearchTmpRev = new ObservableCollection<string>();

    private string CurrentText = string.Empty;
    private object _Lock = new object();
    /// <summary>
    /// Set by UpdateText and SetText packets. While it is true, AddDataToCollection ignores new
    /// lines.
    /// </summary>
    private bool _Pause = false;
  }
}
