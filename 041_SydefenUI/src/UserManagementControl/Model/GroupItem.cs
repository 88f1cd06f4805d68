/*
 * Represents one named child node of a Group (users, rights or pages). It shows one of the group's
 * link collections through a sorted view and passes drops back to its owner. The collection is the
 * Group's own instance, so links the Group adds or removes appear here. The owning link target
 * checks and carries out drops, not this node.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using Sydefen.Definitions;
using Sydefen.UI.UserManagementControl.Contracts;

namespace Sydefen.UI.UserManagementControl.Model
{
  public class GroupItem<T> : BindableObject, INamedItem, IDeletAbleItem, IDropTargetItem
  {
    #region Fields

    private string _Name;

    private ObservableCollection<Link<T>> _GroupItems;

    private CollectionViewSource _CollectionViewSource;
    #endregion

    #region Construction
    public GroupItem(string name, ObservableCollection<Link<T>> groupItems, ILinkTargetTargetItem<T> linkTarget)
    {
      _GroupItems = groupItems;
      Name = name;
      LinkTarget = linkTarget;
    }
    #endregion

    #region Properties

    private ILinkTargetTargetItem<T> LinkTarget { get; set; }

    /// <summary>
    /// Creates the view on first read and then reuses it; it sorts by Name descending, so Z comes
    /// before A.
    /// </summary>
    public ICollectionView GroupItems
    {
      get
      {
        if (_CollectionViewSource == null)
        {
          _CollectionViewSource = new CollectionViewSource {Source = _GroupItems};
          var sortDescriptiom = new SortDescription
          {
            Direction = ListSortDirection.Descending,
            PropertyName = "Name"
          };
          _CollectionViewSource.SortDescriptions.Add(sortDescriptiom);
        }
        return _CollectionViewSource.View;
      }
    }

    public string Name
    {
      get => _Name;
      set
      {
        if (_Name != value)
        {
          _Name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    public bool CanDelete => false;

    public ObservableCollection<Link<T>> GroupItemsSource => _GroupItems;

    #endregion

    #region Methods

    /// <summary>
    /// These are fixed nodes: Delete always throws NotSupportedException, which matches CanDelete
    /// returning false.
    /// </summary>
    public void Delete()
    {
      throw new NotSupportedException("Deletion of goup items is noot supported.");
    }

    /// <summary>
    /// Rejects and traces anything that is neither a T nor a DragableIList. Otherwise the owner's
    /// CanLink decides, and it receives this node so it can tell which child is targeted.
    /// </summary>
    public bool CanDrop(IDragAbleItem draggedItem)
    {
      if(!(draggedItem is T) && !(draggedItem is DragableIList))
      {
        SimpleTrace.Error("GroupItem.CanDrop == false");
        return false;
      }
      return LinkTarget.CanLink(this, draggedItem);
    }

    public void Drop(IDragAbleItem draggedItem)
    { 
      LinkTarget.Drop(draggedItem);
    }

    #endregion
    
  }
}
