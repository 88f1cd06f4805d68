namespace Sydefen.ComponentUtils.OPC
{
  using System;

  /// <summary>
  ///  Generic event arguments of changed monitored items. 
  ///  Different OPC protocols need different event arguments. But we want to display this event in one generic way.
  /// 
  ///  Since generic event args can have different null values and we want to treat them the same way, 
  ///  these event arguments have their own (bool) properties of these null values.
  /// </summary>
  public class MonitoredItemChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Node of events
    /// </summary>
    public object Node;

    /// <summary>
    /// Status info
    /// </summary>
    public StatusInfo StatusInfo;

    /// <summary>
    /// string representation of quality of OPC_UA
    /// </summary>
    public string QualityString;

    /// <summary>
    /// Status Code
    /// </summary>
    public long StatusCode;

    /// <summary>
    /// Value of the endpoint
    /// </summary>
    public object Value;

    /// <summary>
    /// Has any of the reads had success?
    /// </summary>
    public bool Succeeded;

    /// <summary>
    /// Free text; for DA changes this holds the library's long description of the event.
    /// </summary>
    public string Info;

    /// <summary>
    /// true if endpoint has good quality
    /// </summary>
    public bool HasGoodStatus;

    /// <summary>
    /// true if endpoint has bad quality
    /// </summary>
    public bool HasBadStatus;

    /// <summary>
    /// true if endpoint has uncertain quality
    /// </summary>
    public bool HasUncertainStatus;

    /// <summary>
    /// registered timestamp server
    /// </summary>
    public DateTime ServerTimestamp;

    /// <summary>
    /// registered timestamp on source (only DA)
    /// </summary>
    public DateTime SourceTimeStamp;
  }
}
