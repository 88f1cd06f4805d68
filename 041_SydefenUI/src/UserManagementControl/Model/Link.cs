/*
 * Wraps one linked item for display under its source. It re-raises the item's property-change
 * events under the same names, so bindings on the link refresh when, for example, the item's Name
 * changes. Name reads and writes through to the item when the item is an INamedItem; otherwise it
 * reads as empty.
 */
using System;
using System.ComponentModel;
using Sydefen.UI.UserManagementControl.Contracts;

namespace Sydefen.UI.UserManagementControl.Model
{
  public class Link<T> : BindableObject, INamedItem, IDeletAbleItem, IComparable<Link<T>>
  {
    public Link(ILinkSource<T> source, T item)
    {
      Source = source;
      LinkedItem = item;

      if (LinkedItem is INotifyPropertyChanged)
      {
        ((INotifyPropertyChanged)(object)LinkedItem).PropertyChanged += HandleLinkedPropertyChanged;
      }
    }

    ~Link()
    {
      Source = null;
      if (LinkedItem is INotifyPropertyChanged)
      {
      ((INotifyPropertyChanged)(object)LinkedItem).PropertyChanged -= HandleLinkedPropertyChanged;
      }
      LinkedItem = default(T);
    }

    public T LinkedItem { get; private set; }

    public string Name
    {
      get
      {
        if (LinkedItem is INamedItem namedItem)
        {
          return namedItem.Name;
        }
        return string.Empty;
      }
      set
      {
        if (LinkedItem is INamedItem namedItem)
        {
          namedItem.Name = value;
        }
      }
    }

    public bool CanDelete => true;

    public ILinkSource<T> Source { get; private set; }

    #region Event Handling

    private void HandleLinkedPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      OnPropertyChanged(args.PropertyName);
    }
    #endregion

    /// <summary>
    /// Asks the source to drop the link first, then unsubscribes and clears both references, so the
    /// link can't be used again.
    /// </summary>
    public void Delete()
    {
      Source.DeleteLink(this);
      Source = null;
      if (LinkedItem is INotifyPropertyChanged)
      {
      ((INotifyPropertyChanged)(object)LinkedItem).PropertyChanged -= HandleLinkedPropertyChanged;
      }
      LinkedItem = default(T);
    }

    /// <summary>
    /// Compares by Name with string.CompareTo, which orders culture-sensitively.
    /// </summary>
    public int CompareTo(Link<T> other)
    {
      return Name.CompareTo(other.Name);
    }
  }
}
