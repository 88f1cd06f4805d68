/*
 * Chooses whether a local list update is a full list or only the changes.
 */
using Newtonsoft.Json;


namespace Sydefen.ComponentUtils.OCPP.V16.ListManagement
{    
    public enum SendLocalListRequestUpdateType
    {
        Differential,
        
        Full
    }
}
