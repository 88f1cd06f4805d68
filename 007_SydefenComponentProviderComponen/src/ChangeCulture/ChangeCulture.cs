/*
 * Lets a shared property switch the culture of one client view. A string arriving on
 * SPChangeCulture is compared with every culture the runtime knows. On a match, a
 * ChangeCultureDataPacket carrying that CultureInfo is sent only to the client named by the
 * property's ClientID. GetActualValue answers with a packet flagged IsGetLVRequest that has
 * visibility set and no culture.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Util;
using System;
using System.ComponentModel.Composition;
using System.Globalization;

namespace Sydefen.ComponentProvider.Components.ChangeCulture
{

    [Export(typeof(SydefenComponent))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class ChangeCultureComponentEntry : ChangeCultureComponent
    {
        public ChangeCultureComponentEntry()
        { }
    }

    public class ChangeCultureComponent : SydefenVisibleComponent
    {
        public ChangeCultureComponent()
        {
            IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // The handler accepts plain strings and both DataPointString value types, and converts
            // each to a string before matching.
            SharedProperties.AddSharedProperty(GetID, "SPChangeCulture", new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPChangeCultureReceivedHandler);
        }

        private void SPChangeCultureReceivedHandler(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (SydefenValueConverter.ConvertToStringDotNetType(value) is string s)
                {
                    foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
                    {
                        // The match ignores case because both sides are lowered, so "DE-de"
                        // matches "de-DE". The first matching culture wins and the loop stops.
                        if (ci.Name.ToLower() == s.ToLower())
                        {
                            ChangeCultureDataPacket dp = new ChangeCultureDataPacket(GetID());

                            dp.ClientID = sp.ClientID;
                            // The culture is fetched again by name instead of reusing ci;
                            // GetCultureInfo returns a cached read-only instance.
                            dp.ci = CultureInfo.GetCultureInfo(s);

                            SendDataToSingleView(dp);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so nothing is sent and the exception never
                // reaches the shared-property caller.
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            ChangeCultureDataPacket dp = new ChangeCultureDataPacket(ID);

            // This marks the packet as a GetActualValue reply; no culture is set on it.
            dp.IsGetLVRequest = true;

            SetVisibility(dp);

            return dp;
        }
    }
}
