/*
 * Builds the per-channel shared properties (SPs) of DLMv2Component and can also collect the MQTT
 * topic names that go with them. GetSpInfos returns, for one channel, a table from SP name to
 * SpInfos, where each entry holds its types, an optional handler and the channel types it applies
 * to. The private InitDynamicProperties walks every configured channel and keeps only the entries
 * whose type list contains that channel's type. It registers each kept entry under the channel's
 * base name plus the table key. The public override runs base setup, config loading and channel
 * map filling before that walk. GetAdditionalInfo sets display names of non-static SPs through
 * TranslateSp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Xml.Schema;
using Sydefen.Definitions.Common;
using Sydefen.Utils.Forms;
using Sydefen.Definitions.DLMv2;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DLM.Common.Logic;
using SydefenSELDATRO;
using Sydefen.DataPackets;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public partial class DLMv2Component : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
    /// <summary>
    /// Registers one SP under sInternalSPName, records its MQTT topic, or does both; each step has
    /// its own flag and the two are independent, so a call with both flags false does nothing. sp
    /// is assigned only when addSps is true; otherwise the caller's reference stays as it was
    /// passed in.
    /// </summary>
    public void AddSpAndMqttTopic(ref SharedProperty sp, bool addSps, bool createTopicList, GetComponentIDDelegate delcompid, string sInternalSPName, Type[] tpReceiving, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec, SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq = null, bool bIsStatic = true, bool RestoreNetValue = false)
    {
      // The topic is recorded before the SP is created, so it is already in the list even if
      // AddSharedProperty throws afterwards.
      if (createTopicList)
      {
        AddMqttTopic(sInternalSPName);
      }

      // The remaining arguments go unchanged to AddSharedProperty; if the caller omits them, vreq
      // is null, bIsStatic is true and RestoreNetValue is false.
      if (addSps)
        sp = this.SharedProperties.AddSharedProperty(delcompid, sInternalSPName, tpReceiving, vrec, vreq, bIsStatic, RestoreNetValue);
    }

    /// <summary>
    /// Hiermit werden Mqtt-Topics auf SPs gemappt.
    /// </summary>
    /// <param name="sInternalSPName"></param>
    private void AddMqttTopic(string sInternalSPName)
    {
      // Any exception from translation or from adding to _topics is caught and ignored, so a name
      // that fails here simply leaves no topic behind and the caller carries on.
      try
      {
        // The topic stored is the translated name, not sInternalSPName itself; the internal name
        // is passed both as the name to translate and as the second argument.
        string translatedSpName = TranslateSp(sInternalSPName, sInternalSPName);
        // A null or empty translation is not added, so this method never puts an empty entry into
        // _topics.
        if (!string.IsNullOrEmpty(translatedSpName))
        {
          _topics.Add(translatedSpName);
        }
      }
      catch
      { }
    }

        /// <summary>
        /// The order matters: the private overload reads _Property_Channels, so configuration
        /// loading and channel map filling run before it.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            LoadConfigValues();
            // FillChannelMap receives the hierarchical names computed from _Property_Channels as
            // they stand after LoadConfigValues has run.
            this.FillChannelMap(this.getFullHirarchicalNames(_Property_Channels));
            // Called with addSps true and createTopicList false, so SPs are created on this path
            // but no MQTT topics are collected.
            InitDynamicProperties(true, false);
        }

        /// <summary>
        /// Builds a new table from SP key to SpInfos for one channel. The channel decides only
        /// which measurement entries are included; filtering by channel type happens in the caller.
        /// Entries with a null type array and a null handler have no receive handler, and entries
        /// with a null first type have only the array and the handler. For a METERGROUP channel
        /// with measurement the table has 39 fixed entries, 1 validity entry and 3 × 8 phase
        /// entries, 64 in all; with NoMeassurement it has 39 + 3 × 7 = 60.
        /// </summary>
        public Dictionary<string, SpInfos> GetSpInfos(Channel channel)
        {
          // prefix is empty, so every key comes from the suffix and index alone; the channel's
          // base name is added in front later by the caller.
          string prefix = "";
          Dictionary<string, SpInfos> retVal;

          // The collection initializer calls Add for each pair, so two entries that produce the
          // same name would throw ArgumentException. CurrentUnused and CurrentFree appear with
          // indexes 0 to 3; every other fixed entry appears with index 0 only.
          Dictionary<string, SpInfos> spInfos = new Dictionary<string, SpInfos>()
          {
            //allgemeine sps
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_MaxCurrent", 0), 
              new SpInfos(typeof(double),
                          new[] {typeof(double)},
                          this.SPHandler_MaxCurrent,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_MinCurrent", 0), 
              new SpInfos(typeof(double),
                          new[] {typeof(double)},
                          this.SPHandler_MinCurrent,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_MaxCurrentEffective", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_MinCurrentEffective", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_AssignedCurrent", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentUsed", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentUnused", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentUnused", 1), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentUnused", 2), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentUnused", 3), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentFree", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentFree", 1), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentFree", 2), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentFree", 3), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_Enable", 0), 
              new SpInfos(typeof(bool),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_Lock", 0), 
              new SpInfos(typeof(bool),
                          new[] {typeof(bool)},
                          this.SpHandler_Lock,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_Prio", 0), 
              new SpInfos(typeof(byte),
                          new[] {typeof(byte)},
                          this.SpHandler_Prio,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER, ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_BackupCurrent", 0), 
              new SpInfos(typeof(double),
                          new[] {typeof(double)},
                          this.SPHandler_BackupCurrent,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_DistributionAdditionalSourceCurrents", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_DistributionAdditionalSourceCurrentsOffAllChilds", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_DistributionAdditionalSourceCurrentsTotal", 0), 
              new SpInfos(typeof(double),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_DistributionAtLeastOneChargingTotal", 0), 
              new SpInfos(typeof(bool),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_DistributionAtLeastOneCharging", 0), 
              new SpInfos(typeof(bool),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_DistributionChargingChargepointsTotal", 0), 
              new SpInfos(typeof(int),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_DistributionChargingChargepoints", 0), 
              new SpInfos(typeof(int),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_DistributionTransferedEnergy", 0), 
              new SpInfos(typeof(long),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER})},
            //spezifische sps
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_IsCharging", 0), 
              new SpInfos(null,
                          new[] {typeof(bool)},
                          this.SpHandler_StationIsCharging,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_TransferedEnergyInSession", 0), 
              new SpInfos(null,
                          new[] {typeof(ulong)},
                          this.SpHandler_StationTransferedEnergyInSession,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_TransferedEnergyTotal", 0), 
              new SpInfos(null,
                          new[] {typeof(ulong)},
                          this.SpHandler_StationTransferedEnergyTotal,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_Station", 0), 
              new SpInfos(typeof(DLMStationData),
                          new[] {typeof(DLMStationData)},
                          this.SpHandler_StationDataReceived,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_OnlySelfProduced", 0), 
              new SpInfos(typeof(bool),
                          new[] {typeof(bool)},
                          this.SPHandler_OnlySelfProduced,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentIdTag", 0), 
              new SpInfos(typeof(string),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentUser", 0), 
              new SpInfos(typeof(string),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_IsPreferredCharger", 0), 
              new SpInfos(typeof(bool),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.CHARGER})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_MeterValue", 0), 
              new SpInfos(null,
                          new[] {typeof(long)},
                          this.SpHandler_EnergyMeasured,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_MeterSetLastPeriodValue", 0), 
              new SpInfos(null,
                          new[] {typeof(long)},
                          this.SpHandler_MeterValueSetLastPeriodValue,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_MeterConsumptionLastPeriod", 0), 
              new SpInfos(typeof(long),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_MeterConsumptionCurrentPeriod", 0), 
              new SpInfos(typeof(long),
                          null,
                          null,
                          new List<ChannelTypes>() {ChannelTypes.METERGROUP})},
            {HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_AdditionalCurrent", 0), 
              new SpInfos(null,
                          new[] {typeof(double)},
                          this.SPHandler_AdditionalPower,
                          new List<ChannelTypes>() {ChannelTypes.ADDITIONAL})},

          };

          // retVal refers to the same dictionary as spInfos, not a copy, so the additions below
          // extend the table built above.
          retVal = spInfos;

          // The validity entry is added only for a METERGROUP channel with measurement. Its type
          // list also names CHARGER and GROUPCHARGER, but for channels of those types the entry is
          // never added.
          if (channel.MeassurementType != MeassurementType.NoMeassurement && channel.Type == ChannelTypes.METERGROUP)
          {
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentInMeasurementValid", 0),
                            new SpInfos(null,
                                        new[] { typeof(bool) },
                                        this.SpHandler_MeassuredCurrentValid,
                                        new List<ChannelTypes>() { ChannelTypes.CHARGER, ChannelTypes.GROUPCHARGER, ChannelTypes.METERGROUP })
                            );
          }

          #region currents that are connected to main component of dlm

          /// Extened Phase Measurements
          for (int phaseNo = 1;
               phaseNo <= 3;
               phaseNo++)
          {

            // Measured phase currents are added only when the channel has measurement, and unlike
            // the other phase entries they also apply to CHARGER channels. All three phases share
            // SpHandler_MeassuredCurrent and take a double.
            if (channel.MeassurementType != MeassurementType.NoMeassurement)
            {
              retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentInMeassured", phaseNo),
                         new SpInfos(null,
                                     new[] { typeof(double) },
                                      SpHandler_MeassuredCurrent,
                                      new List<ChannelTypes>() { ChannelTypes.CHARGER, ChannelTypes.GROUPCHARGER, ChannelTypes.METERGROUP })
                        );

            }
            // The seven output entries below are added for every channel, one set for each of
            // phases 1 to 3, and the caller filters them by their type lists. Only
            // CurrentOutCharge can reach GROUPCHARGER channels; the other six apply to METERGROUP
            // only.
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentOutCharge", phaseNo),
                           new SpInfos(typeof(double),
                                       null,
                                       null,
                                       new List<ChannelTypes>() { ChannelTypes.METERGROUP, ChannelTypes.GROUPCHARGER })
                          );
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentOutChargeOffAllChilds", phaseNo),
                           new SpInfos(typeof(double),
                                       null,
                                       null,
                                       new List<ChannelTypes>() { ChannelTypes.METERGROUP})
                          );
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentOutChargeTotal", phaseNo),
                           new SpInfos(typeof(double),
                                       null,
                                       null,
                                       new List<ChannelTypes>() { ChannelTypes.METERGROUP})
                          );
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentOutOther", phaseNo),
                           new SpInfos(typeof(double),
                                       null,
                                       null,
                                       new List<ChannelTypes>() { ChannelTypes.METERGROUP})
                         );
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentOutOtherOffAllChilds", phaseNo),
                           new SpInfos(typeof(double),
                                       null,
                                       null,
                                       new List<ChannelTypes>() { ChannelTypes.METERGROUP})
                          );
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentOutOtherTotal", phaseNo),
                           new SpInfos(typeof(double),
                                       null,
                                       null,
                                       new List<ChannelTypes>() { ChannelTypes.METERGROUP})
                          );
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentOutTotal", phaseNo),
                           new SpInfos(typeof(double),
                                       null,
                                       null,
                                       new List<ChannelTypes>() { ChannelTypes.METERGROUP})
                         );
            retVal.Add(HelperFunctions.GetSpNameFromChannelName(prefix, "SpSuffix_CurrentOutSupply", phaseNo),
                           new SpInfos(typeof(double),
                                       null,
                                       null,
                                       new List<ChannelTypes>() { ChannelTypes.METERGROUP})
                          );

          }
          #endregion

          // Each call returns a newly built dictionary, so a caller can keep or change it without
          // affecting later calls.
          return retVal;
        }


        /// <summary>
        /// Hiermit werden Properties und MqttTopics hinzugefügt
        /// </summary>
        /// <param name="addSps">Sps in dieser Methode erzeugen;</param>
        /// <param name="createTopicList">liste mit topics erzegen; wird von auserhalb benutzt, wenn der mqtt-manager an eine component gebunden wird</param>
        private void InitDynamicProperties(bool addSps = true, bool createTopicList = false)
        {
          // sp only receives each newly created SP through the ref argument and is not read
          // anywhere else in this method.
          SharedProperty sp = null;
          // The table is rebuilt for each channel because its measurement entries depend on the
          // channel. For example, a CHARGER channel keeps MaxCurrent but skips BackupCurrent,
          // which is METERGROUP only, and an ADDITIONAL channel matches only the AdditionalCurrent
          // entry.
          foreach (Channel channel in _Property_Channels.Values)
          {
            // Every SP name is the channel's base name followed by the table key, so the same key
            // produces a different name for each channel whose base name differs.
            string baseName = this.GetSpNameBase(channel);
            Dictionary<string, SpInfos> spInfos = GetSpInfos(channel);
            foreach (string spName in spInfos.Keys)
            {
              SpInfos spInfo = spInfos[spName];
              // Entries whose type list does not contain the channel's type are dropped here; this
              // check is the only filter by channel type.
              if (spInfo.ChannelTypes.Contains(channel.Type))
              {
                // From each table entry the call passes TypeSending, TypeReciving and Handler,
                // then null for the request delegate and false for both trailing flags.
                this.AddSpAndMqttTopic(ref sp,
                                        addSps,
                                        createTopicList,
                                        this.GetID,
                                        baseName + spName,
                                        spInfo.TypeSending,
                                        spInfo.TypeReciving,
                                        spInfo.Handler,
                                        null,
                                        false,
                                        false);

              }
            }

          }

        }

        /// <summary>
        /// Hier wird im Designer eine Änderung von Namen bzw. Tooltips für nicht statische SPs abgefangen.
        /// Diese SPs bzw. Topics sind in diesem Fall dynamisch zu Hierarchie-Namen der dlm-Component.
        /// </summary>
        /// <param name="spName"></param>
        /// <param name="spinf"></param>
        public override void GetAdditionalInfo(string spName, Sydefen.Definitions.Info.SharedPropertyInfo spinf)
        {
            // Returns without changing anything when spName is null or empty or when spinf is
            // null.
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            // sp is null when no SP has this internal name; spinf is still updated in that case,
            // and only the copy onto the SP below is skipped.
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(spName);
            // Only non-static SPs get a translated display name, and TranslateSp receives the
            // current display name as its second argument. Static SPs keep the name already in
            // spinf.
            if (!spinf.IsStatic)
            {
              spinf.DisplayName = TranslateSp(spName, spinf.DisplayName);
            }
            // The SP's own DisplayName is overwritten only when the SP exists and the resulting
            // name is not empty. An empty translation therefore leaves the SP unchanged, while
            // spinf still holds the empty value.
            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
                sp.DisplayName = spinf.DisplayName;

        }



    }
}
