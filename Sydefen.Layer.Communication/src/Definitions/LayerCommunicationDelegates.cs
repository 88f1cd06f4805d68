using System.Collections.Generic;
using System.Threading.Tasks;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.Layer.Communication.Definitions
{
    /// <summary>
    /// A command of a view for its component.
    /// </summary>
    public delegate void SendCommandToComponentDelegate(SydefenCommandPacket cmd);

    /// <summary>
    /// A command of a component for its views.
    /// </summary>
    public delegate void SendCommandToViewDelegate(SydefenCommandPacket cmd);

    /// <summary>
    /// Data of a view for its component.
    /// </summary>
    public delegate void SendValueToComponentDelegate(SydefenDataPacket value);

    /// <summary>
    /// Data of a component for its view models.
    /// </summary>
    public delegate void SendValueToViewModelDelegate(SydefenDataPacket value);

    /// <summary>
    /// Data of a component for the view of one client.
    /// </summary>
    public delegate void SendDataToSingleViewDelegate(SydefenDataPacket value);

    /// <summary>
    /// A command of a component for the view of one client.
    /// </summary>
    public delegate void SendCommandToSingleViewDelegate(SydefenCommandPacket cmd);

    /// <summary>
    /// Data of a view for its component; returns the component's answer (null if it has none).
    /// </summary>
    public delegate SydefenDataPacket SendValueToComponentWithReturn(SydefenDataPacket value);

    /// <summary>
    /// A command of a view for its component; returns the component's answer (null if it has none).
    /// </summary>
    public delegate SydefenDataPacket SendCommandToComponentWithReturn(SydefenCommandPacket cmd);

    /// <summary>
    /// A view (the component SourceID) asks to show the page PageID, with a login when the user
    /// lacks its rights; true when it is shown.
    /// </summary>
    public delegate bool SwitchPageDelegate(PPCID PageID, bool WithLogin, PPCID SourceID, bool RespectVisibleRight);

    /// <summary>
    /// An alarm command of a view.
    /// </summary>
    public delegate void AlarmDelegate(SydefenCommandPacket cmd);

    /// <summary>
    /// True when the solution and project a client names are the ones running.
    /// </summary>
    public delegate bool IsSolutionAndProjectActiveDelegate(SolutionID ID, PPCID ProjID);

    /// <summary>
    /// The latest values of the components of a page, for the client ClientId.
    /// </summary>
    public delegate List<SydefenDataPacket> GetActualValuesFromObjectModelDelegate(PPCID PageID, int ClientId, bool IsHybridAppRequest);

    /// <summary>
    /// The master page of the page PageID.
    /// </summary>
    public delegate PPCID GetCurrentMasterPageIDDelegate(PPCID PageID);

    /// <summary>
    /// The licence state of the other side, and whether it shuts down.
    /// </summary>
    public delegate void LicenseInfoDelegate(bool bLicense, bool bServerShutsDown);

    /// <summary>
    /// The solution is to be loaded again from the server esi names; true when it is.
    /// </summary>
    public delegate Task<bool> ReloadDelegate(SydefenServerInfo esi);

    /// <summary>
    /// The other side offers an update; its notice is shown that long.
    /// </summary>
    public delegate void UpdateAvailableDelegate(int DisplayInfoScreenInMilliseconds);

    /// <summary>
    /// A debug step of the model is done.
    /// </summary>
    public delegate void DebugStepFinishedDelegate();
}
