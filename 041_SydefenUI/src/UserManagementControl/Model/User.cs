/*
 * Wraps one EiSUser as a draggable, named model whose only right-related state is a single start
 * page. StartPages holds at most one Link, to the page right that matches StartPageId, and Import
 * and AddRight rebuild it. Dropping a page right makes it the start page, and removing that right
 * resets StartPageId through PPCID.Create(). Delete and OnDropped both take the user out of every
 * group the provider holds. Export returns the same EiSUser instance that was changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sydefen.Definitions.Rights;
using Sydefen.Definitions.IDs;
using Sydefen.UI.UserManagementControl.Contracts;
using Sydefen.UI.UserManagementControl.Enums;

namespace Sydefen.UI.UserManagementControl.Model
{
  public class User : BindableObject, INamedItem, IDeletAbleItem, ILinkSource<Right>, IDragAbleItem, IDropTargetItem
  {
    private readonly ObservableCollection<INamedItem> _StartPages = new ObservableCollection<INamedItem>();

    private User()
    {
    }

    ~User()
    {
      ObjectProvider = null;
      EiSUser = null;
    }
    #region Properties

    public string Name
    {
      get => EiSUser.Name;
      set
      {
        if(EiSUser.Name != value)
        { 
          EiSUser.Name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    public bool CanDrag => true;

    /// <summary>
    /// The built-in administrator, guest and standard users can't be deleted; any other ID can.
    /// </summary>
    public bool CanDelete
    {
      get
      {
        if((Id.ID != UserManagerDef.AdministratorID) &&
           (Id.ID != UserManagerDef.GuestID) &&
           (Id.ID != UserManagerDef.UserID))
        {
          return true;
        }
        return false;
      }
    }

    public PPCID StartPageId
    {
      get => EiSUser.StartPage;
      set
      {
        if (EiSUser.StartPage != value)
        {
          EiSUser.StartPage = value;
          OnPropertyChanged("RightId");
        }
      }
    }

    public GuidID Id => EiSUser.ID;

    public ObservableCollection<INamedItem> StartPages => _StartPages;

    private INamedObjectProvider ObjectProvider { get; set; }

    private EiSUser EiSUser { get; set; }

    #endregion

    #region Methods

    #region Import / Export

    /// <summary>
    /// Links a start page only if StartPageId is set, rights is non-null and some right has that
    /// PageId. Otherwise StartPages stays empty while StartPageId keeps its value.
    /// </summary>
    public static User Import(EiSUser user, INamedObjectProvider provider, IEnumerable<Right> rights)
    {
      var newUser = new User {EiSUser = user, ObjectProvider = provider};
      newUser.StartPages.Clear();
      if (!newUser.StartPageId.IsEmpty() && (rights != null))
      {
        Right startRight = rights.FirstOrDefault(cr => { return cr.PageId == newUser.StartPageId; });
        if (startRight != null)
        {
          newUser.StartPages.Add(new Link<Right>(newUser, startRight)); 
        }
      }
      return newUser;
    }

    public static EiSUser Export(User user)
    {
      return user.EiSUser;
    }
    #endregion

    #region Drag & Drop

    /// <summary>
    /// Removes this user from every group in the provider; RemoveUser ignores groups that don't
    /// list the user.
    /// </summary>
    public void OnDropped()
    {
      var groups = ObjectProvider.Groups;
      foreach (var group in groups)
      {
        group.RemoveUser(this);
      }
    }

    public void DeleteLink(Link<Right> link)
    {
      RemoveRight(link.LinkedItem);
    }

    public void AddLink(Right item)
    {
      AddRight(item);
    }

    /// <summary>
    /// Only a page right other than the current start page is accepted; for a list only the first
    /// entry counts, and an empty list or one whose first entry is not a right is refused.
    /// </summary>
    public bool CanDrop(IDragAbleItem draggedItem)
    {
      Right right = draggedItem as Right;
      if (right == null)
      {
        DragableIList rightList = draggedItem as DragableIList;
        if (rightList == null) return false;
        if (rightList.Count > 0 && rightList[0] != null)
          right = rightList[0];
        else return false;
      }
      // Example: with start page P, a right whose PageId is P returns false, and a different page
      // right Q returns true.
      if (right.PageId == StartPageId) return false;
      return right.RightType == RightType.PageRight;
    }

    /// <summary>
    /// Uses only the first entry of a list, matching CanDrop; AddRight then ignores that entry
    /// unless it is a page right.
    /// </summary>
    public void Drop(IDragAbleItem draggedItem)
    {
      Right right = draggedItem as Right;
      if (right == null)
      {
        DragableIList rightList = draggedItem as DragableIList;
        if ((rightList == null) || (rightList.Count == 0)) return;
        AddRight(rightList[0]);
        return;
      }
      else
      {
        AddRight(right);
      }
    }
    #endregion

    /// <summary>
    /// Removes the user from the provider's users first, then from every group. The references are
    /// cleared last because RemoveUser reads this user's Id.
    /// </summary>
    public void Delete()
    {
      var providerUsers = ObjectProvider.Users;
      providerUsers.Remove(this);
      var groups = ObjectProvider.Groups;
      foreach (var group in groups)
      {
        group.RemoveUser(this);
      }
      ObjectProvider = null;
      EiSUser = null;
    }

    /// <summary>
    /// Replaces the start page: any earlier link is cleared, so only the last page right dropped
    /// stays. Plain rights are ignored.
    /// </summary>
    public void AddRight(Right right)
    {
      if (right.RightType == RightType.PageRight)
      {
        StartPageId = right.PageId;
        StartPages.Clear();
        StartPages.Add(new Link<Right>(this, right));
        OnPropertyChanged("StartPage");
      }
    }

    /// <summary>
    /// Clears only when the right is the current start page; any other right leaves the user
    /// unchanged.
    /// </summary>
    public void RemoveRight(Right right)
    {
      if (right.RightType == RightType.PageRight)
      {
        if (right.PageId.Equals(StartPageId))
        {
          StartPageId = PPCID.Create();
          StartPages.Clear();
          OnPropertyChanged("StartPage");
        }
      }
    }

    /// <summary>
    /// Copies only the name and the user hash from the edited copy into user; the start page and
    /// any other EiSUser fields are not merged.
    /// </summary>
    public static void Merge(User user, User editedUser)
    {
      user.Name = editedUser.Name;
      user.EiSUser.SetUserHash(editedUser.EiSUser.GetUserHash());
    }

    #endregion
  }
}
