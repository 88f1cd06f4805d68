/*
 * Holds one named channel with a numeric value for a pie chart, and a collection type of such
 * channels. Each setter raises PropertyChanged so bound views refresh, and the collection signals
 * when entries are added or removed.
 */
using System.ComponentModel;

using Sydefen.ComponentModel;
using Sydefen.DataPackets;
using System.Collections.ObjectModel;

namespace Sydefen.ComponentProvider.ViewModelVisible.SimplePieChart
{
  public class ChannelState : INotifyPropertyChanged
  {
    private string _Channel = string.Empty;
    private double _Value = 0;


    public string Channel
    {
      get { return _Channel; }
      set { _Channel = value; OnPropertyChanged("Channel"); }
    }

    public double Value
    {
      get { return _Value; }
      set { _Value = value; OnPropertyChanged("Value"); }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the event only when a handler is attached. Both setters call it even when the value
    /// is unchanged.
    /// </summary>
    public void OnPropertyChanged(string PropertyName)
    {
      if ( PropertyChanged != null )
      {
        PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
      }
    }
  }
  public class ChannelStates : ObservableCollection<ChannelState>
  { }
}
