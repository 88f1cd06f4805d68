/*
 * Keeps a component's shared properties in step with its Z-Wave driver when the driver is
 * switched. The only driver with its own properties here is Fibaro: leaving it removes 23 named
 * properties, and selecting it adds the same 23 names back. Removal first takes each property off
 * the network through the communication facade and then drops it from the bag. The add and remove
 * lists must stay identical, name for name, or a switch away will leave orphans behind.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ZWave;

namespace Sydefen.ComponentProvider.Components.ZWave
{
    // Driver is the Z-Wave driver enum, not the Sydefen.Driver namespace.
    using Driver = Sydefen.Definitions.ZWave.Driver;

    public class ZWaveDriverSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// Switching from A to B, where neither is Fibaro, changes nothing. Fibaro to B removes the
        /// set, and A to Fibaro adds it. The component-ID delegate is used only when adding and is
        /// passed through unchanged.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, Driver oldDriver, Driver newDriver, IComponentCommunicationFacade cfac)
        {
            // When both drivers are equal, nothing runs, so re-saving the same driver neither
            // duplicates nor deletes properties. Because the two drivers differ, at most one of
            // the two branches below can run in a single call, since both cannot equal Fibaro.
            if (oldDriver != newDriver)
            {
                // Leaving Fibaro: each property is looked up by its internal name, so the strings
                // here must match those used in AddSharedProperty below, character for character.
                if (oldDriver == Driver.Fibaro)
                {
                    // A lookup can return null, for example when the property was never created or
                    // was already removed. The null check skips that name and carries on, so a
                    // partial set is still cleaned up.
                    SharedProperty sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoSerial");
                    if (sp != null)
                    {
                        // The property is deleted from the network while the bag still holds it,
                        // and only then is it removed from the bag. Every block below keeps this
                        // order.
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoMac");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoSoftwareVersion");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoBeta");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoZwaveRegion");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoServerStatus");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoSunset");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoSunrise");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoHotelMode");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    // This internal name, and the beta one below, must keep the exact spelling
                    // used in AddSharedProperty. Otherwise the lookup returns null and the
                    // property is skipped.
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoUpdateStableAvailabe");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoUpdateBetaAvailabe");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoNewestStableVersion");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoNewestBetaVersion");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoTemperatureUnit");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoBatteryLowNotification");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoSmsManagement");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutInfoZwaveVersion");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    // The network properties follow the info properties. They use the same lookup,
                    // delete and remove sequence, and their names are matched against the same
                    // added list.
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutNetworkDhcp");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutNetworkDns");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutNetworkGateway");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutNetworkIp");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutNetworkMask");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                    // This is the last of the 23 removals. Any new Fibaro property added below
                    // needs a matching lookup-and-delete block here, or it stays in the bag after
                    // a switch away.
                    sp = spbag.GetSharedPropertyByInternalName("FibaroSPOutNetworkRemoteAccess");
                    if (sp != null)
                    {
                        cfac.DeleteSPFromNet(sp);
                        spbag.RemoveSharedProperty(sp);
                    }
                }


                // Switching to Fibaro: the properties are added with no prior lookup, so this
                // branch relies on the driver-change check above to avoid adding a second set on
                // repeated calls.
                if (newDriver == Driver.Fibaro)
                {
                    // Each call passes the same trailing arguments, three nulls and two false
                    // flags, and differs only in name and value type. A new property should follow
                    // the same pattern unless its behaviour is meant to differ.
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoSerial", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoMac", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoSoftwareVersion", typeof(string), null, null, null, false, false);
                    // Six of the properties are typed as DataPointBooleanValue: Beta, HotelMode,
                    // the two update-available flags, BatteryLowNotification and SmsManagement.
                    // The rest are plain strings.
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoBeta", typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoZwaveRegion", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoServerStatus", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoSunset", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoSunrise", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoHotelMode", typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoUpdateStableAvailabe", typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoUpdateBetaAvailabe", typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoNewestStableVersion", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoNewestBetaVersion", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoTemperatureUnit", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoBatteryLowNotification", typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoSmsManagement", typeof(DataPointBooleanValue), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutInfoZwaveVersion", typeof(string), null, null, null, false, false);
                    // Dhcp is typed as string, not DataPointBooleanValue, so whatever fills it
                    // must supply text. The other network entries (DNS, gateway, IP, mask, remote
                    // access) are strings too.
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutNetworkDhcp", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutNetworkDns", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutNetworkGateway", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutNetworkIp", typeof(string), null, null, null, false, false);
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutNetworkMask", typeof(string), null, null, null, false, false);
                    // Adding stops after RemoteAccess, which matches the last removal block above.
                    // Together the two lists give the same 23 names in the same order.
                    spbag.AddSharedProperty(delcompid, "FibaroSPOutNetworkRemoteAccess", typeof(string), null, null, null, false, false);
                }
            }
        }
    }
}
