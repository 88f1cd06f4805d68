/*
 * Wraps one EiSUserGroup as a bindable tree node and keeps its link collections in step with the
 * group's own ID lists. The node has three child nodes, which list linked users, plain rights and
 * page rights. Import builds the links from the group's stored user and right IDs by matching them
 * against User and Right models that were already imported, then sorts each list by name. Drops
 * arrive either on the group itself or on a child GroupItem, which asks CanLink here. AddUser,
 * AddRight and AddRightList add a Link and its ID together, and the Remove methods take both out.
 * Export returns the same EiSUserGroup instance the model wraps, so edits made here are already in
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Rights;
using Sydefen.UI.UserManagementControl.Contracts;
using Sydefen.UI.UserManagementControl.Enums;
using Sydefen.Utils.WpfUtils;

namespace Sydefen.UI.UserManagementControl.Model
{
  public class Group : BindableObject, INamedItem, IDeletAbleItem, ILinkSource<User>, ILinkSource<Right>, ILinkTargetTargetItem<Right>, IDropTargetItem, ILinkTargetTargetItem<User>
  {
    /// <summary>
    /// Links to member users; the Add and Remove methods keep this list and EiSUserGroup.Users
    /// changed together.
    /// </summary>
    private readonly ObservableCollection<Link<User>> _Users = new ObservableCollection<Link<User>>();
    /// <summary>
    /// Holds links to rights whose PageId is set (RightType.PageRight), while plain rights go to
    /// _Rights; both kinds share the group's single UserRights ID list.
    /// </summary>
    private readonly ObservableCollection<Link<Right>> _Pages = new ObservableCollection<Link<Right>>();
    private readonly ObservableCollection<Link<Right>> _Rights = new ObservableCollection<Link<Right>>();
    /// <summary>
    /// Holds the three fixed GroupItem children that the constructor creates; they are exposed
    /// through GroupItems.
    /// </summary>
    private readonly ObservableCollection<INamedItem> _GroupItems = new ObservableCollection<INamedItem>();

    #region Construction

    /// <summary>
    /// Private, so instances come only from Import, which sets EiSUserGroup and ObjectProvider;
    /// every property that reads EiSUserGroup depends on that. The children are added in the order
    /// Users, Rights, Pages.
    /// </summary>
    private Group()
    {
      GroupItems.Add(new GroupItem<User>("Users", Users, this));
      GroupItems.Add(new GroupItem<Right>("Rights", Rights, this));
      GroupItems.Add(new GroupItem<Right>("Pages", Pages, this));
    }

    ~Group()
    {
      ObjectProvider = null;
      EiSUserGroup = null;
    }
    #endregion

    #region Properties

    public GuidID Id => EiSUserGroup.ID;

    private ObservableCollection<Link<User>> Users => _Users;

    private ObservableCollection<Link<Right>> Rights => _Rights;

    private ObservableCollection<Link<Right>> Pages => _Pages;

    public ObservableCollection<INamedItem> GroupItems => _GroupItems;

    public string Name
    {
      get => EiSUserGroup.Name;
      set
      {
        if (EiSUserGroup.Name != value)
        {
          EiSUserGroup.Name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    /// <summary>
    /// The three built-in groups (administrators, guests, users) can't be deleted; any other ID
    /// returns true.
    /// </summary>
    public bool CanDelete
    {
      get
      {
        if ((Id.ID != UserManagerDef.AdministratorsGroupID) &&
            (Id.ID != UserManagerDef.GuestsGroupID) &&
            (Id.ID != UserManagerDef.UsersGroupID))
        {
          return true;
        }
        return false;
      }
    }
    private INamedObjectProvider ObjectProvider { get; set; }

    private EiSUserGroup EiSUserGroup { get; set; }

    #endregion

    #region Methods
    #region Import / Export

    /// <summary>
    /// Builds a group with empty link lists even when the EiSUserGroup already lists users or
    /// rights; the four-argument overload populates them.
    /// </summary>
    public static Group Import(EiSUserGroup group, INamedObjectProvider provider)
    {
      var model = new Group
      {EiSUserGroup = group, ObjectProvider = provider};
      return model;
    }

    /// <summary>
    /// IDs with no matching model in users or rights get no link but stay in the group's ID lists.
    /// Example: UserRights holds A (a page right), B (a plain right) and C (no model); Pages gets
    /// A, Rights gets B, and C gets no link.
    /// </summary>
    public static Group Import(EiSUserGroup group, INamedObjectProvider provider, IEnumerable<User> users, IEnumerable<Right> rights)
    {
      var model = new Group { EiSUserGroup = group, ObjectProvider = provider };

      foreach (var user in group.Users)
      {
        var contentModel = users.FirstOrDefault(cu => { return cu.Id == user; });
        if (contentModel != null)
        {
          model.Users.Add(new Link<User>(model, contentModel));
        }
      }

      foreach (var right in group.UserRights)
      {
        var contentModel = rights.FirstOrDefault(cr => { return cr.Id == right; });
        if (contentModel != null)
        {
          if (contentModel.RightType == RightType.Right)
          {
            model.Rights.Add(new Link<Right>(model, contentModel));
          }
          else if (contentModel.RightType == RightType.PageRight)
          {
            model.Pages.Add(new Link<Right>(model, contentModel));
          }
        }
      }

      // Orders each list by the linked item's Name through Link.CompareTo.
      model.Users.Sort((a, b) => { return a.CompareTo(b); });
      model.Rights.Sort((a, b) => { return a.CompareTo(b); }); 
      model.Pages.Sort((a, b) => { return a.CompareTo(b); });

      return model;
    }

    public static EiSUserGroup Export(Group group)
    {
      return group.EiSUserGroup;
    }

    /// <summary>
    /// Removes this group from the provider's Groups and then drops both references, so the
    /// instance must not be used afterwards.
    /// </summary>
    public void Delete()
    {
      var otherGroups = ObjectProvider.Groups;
      otherGroups.Remove(this);
      ObjectProvider = null;
      EiSUserGroup = null; 
    }
    #endregion

    #region Drag & Drop

    /// <summary>
    /// Called back from Link.Delete; removes the user from both the link list and the group's ID
    /// list.
    /// </summary>
    public void DeleteLink(Link<User> link)
    {
      RemoveUser(link.LinkedItem);
    }

    public void AddLink(User item)
    {
      AddUser(item);
    }


    /// <summary>
    /// Called back from Link.Delete for links in either the Rights list or the Pages list;
    /// RemoveRight works out which list by the right's type.
    /// </summary>
    public void DeleteLink(Link<Right> link)
    {
      RemoveRight(link.LinkedItem);
    }

    public void AddLink(Right item)
    {
      AddRight(item);
    }

    /// <summary>
    /// Refuses only a User or Right whose ID is already in the group. Any other dragged item, a
    /// DragableIList included, passes here and is checked further by CanLink.
    /// </summary>
    public bool CanDrop(IDragAbleItem draggedItem)
    {
      {
        var user = draggedItem as User;
        if (user != null) return !EiSUserGroup.Users.Contains(user.Id);
      }
      {
        var right = draggedItem as Right;
        if (right != null) return !EiSUserGroup.UserRights.Contains(right.Id);
      }
      return true;
    }

    /// <summary>
    /// Tests the dragged item against each type in turn and sends a User, Right or DragableIList to
    /// its Add method; other types are ignored.
    /// </summary>
    public void Drop(IDragAbleItem draggedItem)
    {
      {
        var user = draggedItem as User;
        if (user != null) { AddUser(user); }
      }
      {
        var right = draggedItem as Right;
        if (right != null) { AddRight(right); }
      }
      {
        var rightList = draggedItem as DragableIList;
        if (rightList != null) { AddRightList(rightList); }
      }
    }

    /// <summary>
    /// Uses the right's type to decide which child node may take the drop: a page right only on the
    /// Pages node, a plain right only on the Rights node. For a list only the first entry decides,
    /// and an empty list or one that starts with null is refused.
    /// </summary>
    public bool CanLink(GroupItem<Right> item, IDragAbleItem draggedItem)
    {
      if (CanDrop(draggedItem))
      {
        var draggedType = draggedItem.GetType();
        {
          var right = draggedItem as Right;
          if (right == null)
          {
            var rightList = draggedItem as DragableIList;
            if (rightList == null || rightList.FirstOrDefault() == null) return false;
            if (rightList[0].RightType == RightType.PageRight) { return item.GroupItemsSource == Pages; }
            else if (rightList[0].RightType == RightType.Right) { return item.GroupItemsSource == Rights; }
          }
          else
          {
            if (right.RightType == RightType.Right) { return item.GroupItemsSource == Rights; }
            else if (right.RightType == RightType.PageRight) { return item.GroupItemsSource == Pages; }
          }
        }
      }
      return false;
    }

    public bool CanLink(GroupItem<User> item, IDragAbleItem draggedItem)
    {
      return CanDrop(draggedItem);
    }
    #endregion

    /// <summary>
    /// Does nothing when the ID is already present, so a right is never linked twice.
    /// </summary>
    public void AddRight(Right right)
    {
      if (EiSUserGroup.UserRights.Contains(right.Id)) return;

      if (right.RightType == RightType.Right) { Rights.Add(new Link<Right>(this, right)); }
      else if (right.RightType == RightType.PageRight) { Pages.Add(new Link<Right>(this, right)); }

      EiSUserGroup.UserRights.Add(right.Id);
    }

    /// <summary>
    /// Adds every non-null right in the list that isn't yet in the group, each to Pages or Rights
    /// by its type. Duplicates within the list are also skipped, because each ID is recorded as
    /// soon as it is added. An exception is traced and swallowed, and entries handled before it
    /// stay added.
    /// </summary>
    public void AddRightList(DragableIList rightList)
    {
      try
      {
        foreach (var right in rightList)
        {
          if (right != null)
          {
            if (right.RightType == RightType.PageRight)
            {
              if (!EiSUserGroup.UserRights.Contains(right.Id))
              {
                Pages.Add(new Link<Right>(this, right));
                EiSUserGroup.UserRights.Add(right.Id);
              }
            }
            else if (right.RightType == RightType.Right)
            {
              if (!EiSUserGroup.UserRights.Contains(right.Id))
              {
                Rights.Add(new Link<Right>(this, right));
                EiSUserGroup.UserRights.Add(right.Id);
              }
            }
          }
        }
        // Pages is re-sorted by name once all entries are added.
        Pages.Sort((a, b) =>
        {
          return a.CompareTo(b);
        });
      }
      catch(Exception ex)
      {
        SimpleTrace.Error(ex.Message);
      }
    }

    /// <summary>
    /// Returns early when the ID is already present, so each user has at most one link.
    /// </summary>
    public void AddUser(User user)
    {
      if (EiSUserGroup.Users.Contains(user.Id)) return;

      Users.Add(new Link<User>(this, user));
      EiSUserGroup.Users.Add(user.Id);
    }

    /// <summary>
    /// Does nothing if the ID is absent. The link is found by reference to the User model, and the
    /// ID is removed even when no link matches.
    /// </summary>
    public void RemoveUser(User user)
    {
      if (!EiSUserGroup.Users.Contains(user.Id)) return;

      var userLink = Users.FirstOrDefault(cu => { return cu.LinkedItem == user; });
      if (userLink != null)
      {
        Users.Remove(userLink);
      }
      EiSUserGroup.Users.Remove(user.Id);
    }

    /// <summary>
    /// The right's type picks which list to search for its link; once the ID was present, it is
    /// removed from UserRights in either case.
    /// </summary>
    public void RemoveRight(Right right)
    {
      if (!EiSUserGroup.UserRights.Contains(right.Id)) return;

      if (right.RightType == RightType.Right)
      {
        var rightLink = Rights.FirstOrDefault(cr => { return cr.LinkedItem == right; });
        if (rightLink != null)
        {
          Rights.Remove(rightLink);
        }
      }
      else if (right.RightType == RightType.PageRight)
      {
        var pageLink = Pages.FirstOrDefault(cr => { return cr.LinkedItem == right; });
        if (pageLink != null)
        {
          Pages.Remove(pageLink);
        }
      }
      EiSUserGroup.UserRights.Remove(right.Id);
    }
    #endregion
  }
}
