/*
 * Wraps one EiSUserRight as a draggable, named model. RightType comes from the page ID: a
 * non-empty PageId marks a page right and an empty one a plain right. Group and User use that type
 * to route the right. Delete removes the right from the provider's rights, then from every user
 * and group the provider holds, before clearing its references.
 */
using Sydefen.Definitions.Rights;
using Sydefen.Definitions.IDs;
using Sydefen.UI.UserManagementControl.Contracts;
using Sydefen.UI.UserManagementControl.Enums;

namespace Sydefen.UI.UserManagementControl.Model
{
  public class Right : BindableObject, INamedItem, IDeletAbleItem, IDragAbleItem
  {

    #region Construction
    private Right()
    {
    }

    ~Right()
    {
      ObjectProvider = null;
      EiSUserRight = null;
    }
    #endregion

    #region Properties

    public string Name
    {
      get => EiSUserRight.Name;
      set
      {
        if (EiSUserRight.Name != value)
        {
          EiSUserRight.Name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    public bool CanDrag => true;

    /// <summary>
    /// Not deletable when unbound, when tied to a page (non-zero PageID.Bitfield), or when it is
    /// the user-management right itself; any other right can be deleted.
    /// </summary>
    public bool CanDelete
    {
      get
      {
        if (EiSUserRight == null)
        {
          return false;
        }
        else if (EiSUserRight.PageID.Bitfield != 0)
        {
          return false;
        }
        else if (UserManagerDef.IsRightTheUserManagement(EiSUserRight))
        {
          return false;
        }
        return true;
      }
    }

    public GuidID Id => EiSUserRight.ID;

    public PPCID PageId => EiSUserRight.PageID;

    internal RightType RightType
    {
      get
      {
        if (!PageId.IsEmpty()) return RightType.PageRight;
        return RightType.Right;
      }
    }

    private INamedObjectProvider ObjectProvider { get; set; }

    private EiSUserRight EiSUserRight { get; set; }

    #endregion

    #region Methods
    #region Import / Export

    public static Right Import(EiSUserRight right, INamedObjectProvider provider)
    {
      var model = new Right();
      model.ObjectProvider = provider;
      model.EiSUserRight = right;
      return model;
    }

    public static EiSUserRight Export(Right right)
    {
      return right.EiSUserRight;
    }
    #endregion

    #region Drag & Drog

    public void OnDropped()
    {
    }
    #endregion

    /// <summary>
    /// The order matters: the provider lists are read while ObjectProvider is still set, and users
    /// and groups need this right's Id and PageId, which read EiSUserRight, so both references are
    /// cleared last.
    /// </summary>
    public void Delete()
    {
      {
        var providerRights = ObjectProvider.Rights;
        providerRights.Remove(this);
      }
      {
        var users = ObjectProvider.Users;
        foreach (var user in users) { user.RemoveRight(this); }

      }
      {
        var usergroups = ObjectProvider.Groups;
        foreach (var group in usergroups) { group.RemoveRight(this); }
      }
      ObjectProvider = null;
      EiSUserRight = null;
    }
    #endregion
  }
}
