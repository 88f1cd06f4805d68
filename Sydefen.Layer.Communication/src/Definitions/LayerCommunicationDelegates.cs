using System.Collections.Generic;
using Sydefen.DataPackets;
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
    /// A view asks to show the page PageID.
    /// </summary>
    public delegate void SwitchPageDelegate(PPCID PageID, bool IsRemote, PPCID SourceID, bool IsPopup);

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
    /// A licence command packet of the other side.
    /// </summary>
    public delegate void LicenseInfoDelegate(SydefenCommandPacket cmd);

    /// <summary>
    /// The solution is to be loaded again.
    /// </summary>
    public delegate void ReloadDelegate();

    /// <summary>
    /// The other side offers an update.
    /// </summary>
    public delegate void UpdateAvailableDelegate();

    /// <summary>
    /// A debug step of the model is done.
    /// </summary>
    public delegate void DebugStepFinishedDelegate();
}
