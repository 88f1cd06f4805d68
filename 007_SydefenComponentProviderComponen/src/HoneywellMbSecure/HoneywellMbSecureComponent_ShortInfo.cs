/*
 * Produces a display name for a shared property from its internal name. A long EndsWith chain
 * finds the one suffix literal the name ends with. It hands the name, that literal and a
 * HoneywellMbSecure resource key to TranslateDynSpName, and the result becomes spinf.DisplayName.
 * Folder tokens in that text are then swapped for strings from PDRes, and each <id> marker whose
 * id is a key of _idsToNames becomes the mapped Name followed by the id in parentheses. These
 * steps run inside a try with an empty catch, so a failure part-way keeps whatever DisplayName
 * held at that moment. Last, when the internal name resolves to a SharedProperty and the result is
 * not empty, the text is copied onto that property too.
 */
using System;
using eSankey.API.Native.Abstraction;
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.ComponentModel;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Component.Resources;
using Sydefen.Utils;
using Component.Utils.ChartUtils;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent
    {
        /// <summary>
        /// Tells the behavior of the specified shared property
        /// </summary>
        /// <param name="spName">Specifies the shared property internal name</param>
        /// <param name="spinf">Returns display name</param>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            // Null or empty input returns at once. spinf is left untouched and no SharedProperty
            // lookup happens, so the caller keeps its own DisplayName. The null check on spinf
            // matters because every later step reads or writes spinf.DisplayName.
            if ((string.IsNullOrEmpty(spName)) || (spinf == null))
                return;

            // The lookup sits outside the try, so an exception thrown by
            // GetSharedPropertyByInternalName is not swallowed by the empty catch below and
            // reaches the caller. A null result is allowed; it only means the final copy onto the
            // property is skipped.
            SharedProperty spADINF = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Everything from here to the end of the component-name loop is covered by an empty
            // catch. If any step throws, the remaining steps are skipped and spinf.DisplayName
            // keeps the last value assigned before the throw. That value may be an untranslated
            // name or one with folder tokens still in it. Execution then continues at the
            // copy-back check after the catch.
            try
            {

                // Every literal starts with SpNameSuffix_ and none contains that text a second
                // time, so of two different literals neither can end with the other. A given
                // spName therefore ends with at most one of them, and the order of these branches
                // has no effect on which one runs. Example: a name ending in
                // SpNameSuffix_AlarmStateSingle fails this first test, because its last characters
                // are Single, and matches only the next branch. EndsWith(string) compares
                // case-sensitively under the current culture.
                if (spName.EndsWith("SpNameSuffix_AlarmState"))
                {
                    // Each branch passes three arguments: the full internal name, the exact
                    // literal it matched, and a resource key made of HoneywellMbSecure. followed
                    // by that same literal. The return value overwrites the display name. If it is
                    // null, the first Contains call in the folder step throws, and control goes to
                    // the empty catch.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AlarmState", "HoneywellMbSecure.SpNameSuffix_AlarmState");
                }

                else if (spName.EndsWith("SpNameSuffix_AlarmStateSingle"))
                {
                    // Matches only names whose last characters are AlarmStateSingle; the shorter
                    // SpNameSuffix_AlarmState literal above cannot catch them. Adding a suffix
                    // means adding a branch in this same three-argument form, since nothing else
                    // in this method maps suffixes to resource keys.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AlarmStateSingle", "HoneywellMbSecure.SpNameSuffix_AlarmStateSingle");
                }

                else if (spName.EndsWith("SpNameSuffix_SounderLocal"))
                {
                    // SounderLocal, SounderExternal and FlasherExternal have no literal in the
                    // chain that they end with or that ends with them. A name that contains one of
                    // them earlier and has more characters after it falls through every branch.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SounderLocal", "HoneywellMbSecure.SpNameSuffix_SounderLocal");
                }

                else if (spName.EndsWith("SpNameSuffix_SounderExternal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SounderExternal", "HoneywellMbSecure.SpNameSuffix_SounderExternal");
                }

                else if (spName.EndsWith("SpNameSuffix_FlasherExternal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FlasherExternal", "HoneywellMbSecure.SpNameSuffix_FlasherExternal");
                }

                else if (spName.EndsWith("SpNameSuffix_AlarmStateAlways"))
                {
                    // The Always, Fire, Intruder, Panic, Tamper and Technical variants of
                    // AlarmState differ only in their final word. A name ending in AlarmStateFire
                    // skips the bare SpNameSuffix_AlarmState branch at the top because it does not
                    // stop right after State.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AlarmStateAlways", "HoneywellMbSecure.SpNameSuffix_AlarmStateAlways");
                }

                else if (spName.EndsWith("SpNameSuffix_AlarmStateFire"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AlarmStateFire", "HoneywellMbSecure.SpNameSuffix_AlarmStateFire");
                }

                else if (spName.EndsWith("SpNameSuffix_AlarmStateIntruder"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AlarmStateIntruder", "HoneywellMbSecure.SpNameSuffix_AlarmStateIntruder");
                }

                else if (spName.EndsWith("SpNameSuffix_AlarmStatePanic"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AlarmStatePanic", "HoneywellMbSecure.SpNameSuffix_AlarmStatePanic");
                }

                else if (spName.EndsWith("SpNameSuffix_AlarmStateTamper"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AlarmStateTamper", "HoneywellMbSecure.SpNameSuffix_AlarmStateTamper");
                }

                else if (spName.EndsWith("SpNameSuffix_AlarmStateTechnical"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AlarmStateTechnical", "HoneywellMbSecure.SpNameSuffix_AlarmStateTechnical");
                }

                else if (spName.EndsWith("SpNameSuffix_LocalAlarmStateAlways"))
                {
                    // Each literal includes the SpNameSuffix_ prefix, so a name ending in
                    // SpNameSuffix_LocalAlarmStateFire never matches the
                    // SpNameSuffix_AlarmStateFire branch above. The text just before
                    // AlarmStateFire in that name is Local, not the prefix. The same holds for the
                    // FullAlarmState and SilentAlarmState families further down.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LocalAlarmStateAlways", "HoneywellMbSecure.SpNameSuffix_LocalAlarmStateAlways");
                }

                else if (spName.EndsWith("SpNameSuffix_LocalAlarmStateFire"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LocalAlarmStateFire", "HoneywellMbSecure.SpNameSuffix_LocalAlarmStateFire");
                }

                else if (spName.EndsWith("SpNameSuffix_LocalAlarmStateIntruder"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LocalAlarmStateIntruder", "HoneywellMbSecure.SpNameSuffix_LocalAlarmStateIntruder");
                }

                else if (spName.EndsWith("SpNameSuffix_LocalAlarmStatePanic"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LocalAlarmStatePanic", "HoneywellMbSecure.SpNameSuffix_LocalAlarmStatePanic");
                }

                else if (spName.EndsWith("SpNameSuffix_LocalAlarmStateTamper"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LocalAlarmStateTamper", "HoneywellMbSecure.SpNameSuffix_LocalAlarmStateTamper");
                }

                else if (spName.EndsWith("SpNameSuffix_LocalAlarmStateTechnical"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LocalAlarmStateTechnical", "HoneywellMbSecure.SpNameSuffix_LocalAlarmStateTechnical");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleState"))
                {
                    // The TroubleState family follows: the bare state, Single, Informational and
                    // four Prevent variants. As with the alarm literals, the bare
                    // SpNameSuffix_TroubleState test only accepts names that stop right after
                    // State.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleState", "HoneywellMbSecure.SpNameSuffix_TroubleState");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleStateSingle"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleStateSingle", "HoneywellMbSecure.SpNameSuffix_TroubleStateSingle");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleStateInformational"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleStateInformational", "HoneywellMbSecure.SpNameSuffix_TroubleStateInformational");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleStatePreventPartSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleStatePreventPartSet", "HoneywellMbSecure.SpNameSuffix_TroubleStatePreventPartSet");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleStatePreventPartSetNight"))
                {
                    // PreventPartSetNight and PreventPartSet share a stem, yet a name ending in
                    // Night fails the PreventPartSet test in the branch above, since its final
                    // characters differ. Each of the two resource keys is reached only by its own
                    // ending.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleStatePreventPartSetNight", "HoneywellMbSecure.SpNameSuffix_TroubleStatePreventPartSetNight");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleStatePreventFullSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleStatePreventFullSet", "HoneywellMbSecure.SpNameSuffix_TroubleStatePreventFullSet");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleStatePreventUnset"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleStatePreventUnset", "HoneywellMbSecure.SpNameSuffix_TroubleStatePreventUnset");
                }

                else if (spName.EndsWith("SpNameSuffix_ReleasesState"))
                {
                    // ReleasesState uses the same seven endings as TroubleState, listed in a
                    // different order, which has no effect on matching. They are separate literals
                    // with separate resource keys, so editing one family's text leaves the other
                    // family's lookups as they are.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReleasesState", "HoneywellMbSecure.SpNameSuffix_ReleasesState");
                }

                else if (spName.EndsWith("SpNameSuffix_ReleasesStateSingle"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReleasesStateSingle", "HoneywellMbSecure.SpNameSuffix_ReleasesStateSingle");
                }

                else if (spName.EndsWith("SpNameSuffix_ReleasesStateInformational"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReleasesStateInformational", "HoneywellMbSecure.SpNameSuffix_ReleasesStateInformational");
                }

                else if (spName.EndsWith("SpNameSuffix_ReleasesStatePreventUnset"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReleasesStatePreventUnset", "HoneywellMbSecure.SpNameSuffix_ReleasesStatePreventUnset");
                }

                else if (spName.EndsWith("SpNameSuffix_ReleasesStatePreventPartSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReleasesStatePreventPartSet", "HoneywellMbSecure.SpNameSuffix_ReleasesStatePreventPartSet");
                }

                else if (spName.EndsWith("SpNameSuffix_ReleasesStatePreventPartSetNight"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReleasesStatePreventPartSetNight", "HoneywellMbSecure.SpNameSuffix_ReleasesStatePreventPartSetNight");
                }
                
                else if (spName.EndsWith("SpNameSuffix_ReleasesStatePreventFullSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReleasesStatePreventFullSet", "HoneywellMbSecure.SpNameSuffix_ReleasesStatePreventFullSet");
                }

                else if (spName.EndsWith("SpNameSuffix_OmitState"))
                {
                    // SpNameSuffix_OmitState is checked here, while its longer relatives
                    // OmitStateOmit, OmitStateUnOmit and the OmitWhen variants come much later. A
                    // name ending in OmitStateOmit does not end in OmitState, so the early
                    // position does not hide the later branches.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OmitState", "HoneywellMbSecure.SpNameSuffix_OmitState");
                }

                else if (spName.EndsWith("SpNameSuffix_BypassState"))
                {
                    // BypassState stands alone. The SetBypassState and PartitionMemberBypassState
                    // literals further down have other text in front and end in Bypass or Normal,
                    // so they never collide with this branch.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BypassState", "HoneywellMbSecure.SpNameSuffix_BypassState");
                }

                else if (spName.EndsWith("SpNameSuffix_ReadyStateReadyForUnset"))
                {
                    // The four ReadyState literals differ only after ReadyFor. ReadyForPartSet and
                    // ReadyForPartSetNight rely on the Night ending to reach distinct resource
                    // keys.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReadyStateReadyForUnset", "HoneywellMbSecure.SpNameSuffix_ReadyStateReadyForUnset");
                }

                else if (spName.EndsWith("SpNameSuffix_ReadyStateReadyForPartSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReadyStateReadyForPartSet", "HoneywellMbSecure.SpNameSuffix_ReadyStateReadyForPartSet");
                }

                else if (spName.EndsWith("SpNameSuffix_ReadyStateReadyForPartSetNight"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReadyStateReadyForPartSetNight", "HoneywellMbSecure.SpNameSuffix_ReadyStateReadyForPartSetNight");
                }

                else if (spName.EndsWith("SpNameSuffix_ReadyStateReadyForFullSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReadyStateReadyForFullSet", "HoneywellMbSecure.SpNameSuffix_ReadyStateReadyForFullSet");
                }

                else if (spName.EndsWith("SpNameSuffix_SetState"))
                {
                    // SetState heads a family that includes the pair FullSet and FullSetMax and
                    // the group PartSet, PartSetInstant and PartSetNight. In each case the longer
                    // name's extra ending keeps it out of the shorter branch, so no name is
                    // translated with a relative's key.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetState", "HoneywellMbSecure.SpNameSuffix_SetState");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStateDefault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStateDefault", "HoneywellMbSecure.SpNameSuffix_SetStateDefault");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStateAny"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStateAny", "HoneywellMbSecure.SpNameSuffix_SetStateAny");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStateUnset"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStateUnset", "HoneywellMbSecure.SpNameSuffix_SetStateUnset");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStatePartSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStatePartSet", "HoneywellMbSecure.SpNameSuffix_SetStatePartSet");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStatePartSetInstant"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStatePartSetInstant", "HoneywellMbSecure.SpNameSuffix_SetStatePartSetInstant");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStatePartSetNight"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStatePartSetNight", "HoneywellMbSecure.SpNameSuffix_SetStatePartSetNight");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStateFullSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStateFullSet", "HoneywellMbSecure.SpNameSuffix_SetStateFullSet");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStateFullSetMax"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStateFullSetMax", "HoneywellMbSecure.SpNameSuffix_SetStateFullSetMax");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStateForcePartSet"))
                {
                    // ForcePartSet and ForceFullSet end in PartSet and FullSet, but the word
                    // before them is Force, not State. The SetStatePartSet and SetStateFullSet
                    // tests above therefore reject them.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStateForcePartSet", "HoneywellMbSecure.SpNameSuffix_SetStateForcePartSet");
                }

                else if (spName.EndsWith("SpNameSuffix_SetStateForceFullSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetStateForceFullSet", "HoneywellMbSecure.SpNameSuffix_SetStateForceFullSet");
                }

                else if (spName.EndsWith("SpNameSuffix_OmitStateOmit"))
                {
                    // The OmitStateOmit group covers Omit, UnOmit, three OmitWhen conditions and
                    // OmitAlways. OmitStateOmitWhenUnset and OmitStateOmitWhenUnsetOrPartialSet
                    // share a long stem, but only the exact final text decides the branch, so the
                    // shorter literal never absorbs the longer name.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OmitStateOmit", "HoneywellMbSecure.SpNameSuffix_OmitStateOmit");
                }

                else if (spName.EndsWith("SpNameSuffix_OmitStateUnOmit"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OmitStateUnOmit", "HoneywellMbSecure.SpNameSuffix_OmitStateUnOmit");
                }

                else if (spName.EndsWith("SpNameSuffix_OmitStateOmitWhenUnset"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OmitStateOmitWhenUnset", "HoneywellMbSecure.SpNameSuffix_OmitStateOmitWhenUnset");
                }

                else if (spName.EndsWith("SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet", "HoneywellMbSecure.SpNameSuffix_OmitStateOmitWhenUnsetOrPartialSet");
                }

                else if (spName.EndsWith("SpNameSuffix_OmitStateOmitWhenFullSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OmitStateOmitWhenFullSet", "HoneywellMbSecure.SpNameSuffix_OmitStateOmitWhenFullSet");
                }

                else if (spName.EndsWith("SpNameSuffix_OmitStateOmitAlways"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OmitStateOmitAlways", "HoneywellMbSecure.SpNameSuffix_OmitStateOmitAlways");
                }

                else if (spName.EndsWith("SpNameSuffix_OmitStateOverride"))
                {
                    // OmitStateOverride is distinct from PartitionMemberOmitOverride further down.
                    // Both end in Override, but the prefixed literals keep the two apart.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OmitStateOverride", "HoneywellMbSecure.SpNameSuffix_OmitStateOverride");
                }

                else if (spName.EndsWith("SpNameSuffix_TamperState"))
                {
                    // TamperState and BlockState are single literals. BlockSenseState and
                    // DoorSetBlockStateBlock names end in other characters, so they are not caught
                    // by the BlockState test and reach their own branches.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TamperState", "HoneywellMbSecure.SpNameSuffix_TamperState");
                }

                else if (spName.EndsWith("SpNameSuffix_BlockState"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BlockState", "HoneywellMbSecure.SpNameSuffix_BlockState");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchState"))
                {
                    // LatchState is followed by its Latch, Unlatch, PermanentLatch and
                    // PermanentUnlatch endings. A name ending in LatchStatePermanentLatch fails
                    // the LatchStateLatch test because the text before Latch is Permanent, not
                    // LatchState.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchState", "HoneywellMbSecure.SpNameSuffix_LatchState");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchStateLatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchStateLatch", "HoneywellMbSecure.SpNameSuffix_LatchStateLatch");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchStateUnlatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchStateUnlatch", "HoneywellMbSecure.SpNameSuffix_LatchStateUnlatch");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchStatePermanentLatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchStatePermanentLatch", "HoneywellMbSecure.SpNameSuffix_LatchStatePermanentLatch");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchStatePermanentUnlatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchStatePermanentUnlatch", "HoneywellMbSecure.SpNameSuffix_LatchStatePermanentUnlatch");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchPhysicalState"))
                {
                    // LatchPhysicalState, with Normal and Release endings, is a separate family
                    // from LatchState and LatchSenseState. Matching on the full prefixed literal
                    // keeps all three apart.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchPhysicalState", "HoneywellMbSecure.SpNameSuffix_LatchPhysicalState");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchPhysicalStateNormal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchPhysicalStateNormal", "HoneywellMbSecure.SpNameSuffix_LatchPhysicalStateNormal");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchPhysicalStateRelease"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchPhysicalStateRelease", "HoneywellMbSecure.SpNameSuffix_LatchPhysicalStateRelease");
                }

                else if (spName.EndsWith("SpNameSuffix_BlockSenseState"))
                {
                    // BlockSense, BoltSense, DoorSense and LatchSense each have a bare state plus
                    // Unknown and Fault endings, and each adds its own pair: Unblock and Block,
                    // Bolt and BoltRestore, Open and Closed, Latch and Unlatch. The shared words
                    // Unknown and Fault map to a different key in each family, because the whole
                    // literal picks the branch.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BlockSenseState", "HoneywellMbSecure.SpNameSuffix_BlockSenseState");
                }

                else if (spName.EndsWith("SpNameSuffix_BlockSenseStateUnknown"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BlockSenseStateUnknown", "HoneywellMbSecure.SpNameSuffix_BlockSenseStateUnknown");
                }

                else if (spName.EndsWith("SpNameSuffix_BlockSenseStateUnblock"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BlockSenseStateUnblock", "HoneywellMbSecure.SpNameSuffix_BlockSenseStateUnblock");
                }

                else if (spName.EndsWith("SpNameSuffix_BlockSenseStateBlock"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BlockSenseStateBlock", "HoneywellMbSecure.SpNameSuffix_BlockSenseStateBlock");
                }

                else if (spName.EndsWith("SpNameSuffix_BlockSenseStateFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BlockSenseStateFault", "HoneywellMbSecure.SpNameSuffix_BlockSenseStateFault");
                }

                else if (spName.EndsWith("SpNameSuffix_BoltSenseState"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BoltSenseState", "HoneywellMbSecure.SpNameSuffix_BoltSenseState");
                }

                else if (spName.EndsWith("SpNameSuffix_BoltSenseStateUnknown"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BoltSenseStateUnknown", "HoneywellMbSecure.SpNameSuffix_BoltSenseStateUnknown");
                }

                else if (spName.EndsWith("SpNameSuffix_BoltSenseStateBolt"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BoltSenseStateBolt", "HoneywellMbSecure.SpNameSuffix_BoltSenseStateBolt");
                }

                else if (spName.EndsWith("SpNameSuffix_BoltSenseStateBoltRestore"))
                {
                    // The Restore ending keeps a BoltSenseStateBoltRestore name out of the
                    // BoltSenseStateBolt branch above, since that test needs the name to stop
                    // right after Bolt.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BoltSenseStateBoltRestore", "HoneywellMbSecure.SpNameSuffix_BoltSenseStateBoltRestore");
                }

                else if (spName.EndsWith("SpNameSuffix_BoltSenseStateFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BoltSenseStateFault", "HoneywellMbSecure.SpNameSuffix_BoltSenseStateFault");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSenseState"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSenseState", "HoneywellMbSecure.SpNameSuffix_DoorSenseState");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSenseStateUnknown"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSenseStateUnknown", "HoneywellMbSecure.SpNameSuffix_DoorSenseStateUnknown");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSenseStateOpen"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSenseStateOpen", "HoneywellMbSecure.SpNameSuffix_DoorSenseStateOpen");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSenseStateClosed"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSenseStateClosed", "HoneywellMbSecure.SpNameSuffix_DoorSenseStateClosed");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSenseStateFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSenseStateFault", "HoneywellMbSecure.SpNameSuffix_DoorSenseStateFault");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchSenseState"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchSenseState", "HoneywellMbSecure.SpNameSuffix_LatchSenseState");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchSenseStateUnknown"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchSenseStateUnknown", "HoneywellMbSecure.SpNameSuffix_LatchSenseStateUnknown");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchSenseStateLatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchSenseStateLatch", "HoneywellMbSecure.SpNameSuffix_LatchSenseStateLatch");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchSenseStateUnlatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchSenseStateUnlatch", "HoneywellMbSecure.SpNameSuffix_LatchSenseStateUnlatch");
                }

                else if (spName.EndsWith("SpNameSuffix_LatchSenseStateFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LatchSenseStateFault", "HoneywellMbSecure.SpNameSuffix_LatchSenseStateFault");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleDoorHeldOpen"))
                {
                    // TroubleDoorHeldOpen and TroubleDoorHeldOpenPreWarn are a stem pair told
                    // apart by the PreWarn ending. TroubleLockError and the later DoorLockingError
                    // are different literals with different keys.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleDoorHeldOpen", "HoneywellMbSecure.SpNameSuffix_TroubleDoorHeldOpen");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleDoorHeldOpenPreWarn"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleDoorHeldOpenPreWarn", "HoneywellMbSecure.SpNameSuffix_TroubleDoorHeldOpenPreWarn");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleLockError"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleLockError", "HoneywellMbSecure.SpNameSuffix_TroubleLockError");
                }

                else if (spName.EndsWith("SpNameSuffix_IdentifiersUid"))
                {
                    // The Identifiers literals (Uid, Name, Description, Serial) are matched only
                    // as full endings. A name with extra characters after IdentifiersName would
                    // fall through all branches and keep its incoming display name.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_IdentifiersUid", "HoneywellMbSecure.SpNameSuffix_IdentifiersUid");
                }

                else if (spName.EndsWith("SpNameSuffix_IdentifiersName"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_IdentifiersName", "HoneywellMbSecure.SpNameSuffix_IdentifiersName");
                }

                else if (spName.EndsWith("SpNameSuffix_IdentifiersDescription"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_IdentifiersDescription", "HoneywellMbSecure.SpNameSuffix_IdentifiersDescription");
                }

                else if (spName.EndsWith("SpNameSuffix_IdentifiersSerial"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_IdentifiersSerial", "HoneywellMbSecure.SpNameSuffix_IdentifiersSerial");
                }

                else if (spName.EndsWith("SpNameSuffix_VersionDetailsExecutableVersion"))
                {
                    // The VersionDetails literals share the VersionDetailsConfig stem from
                    // ConfigId onward, but each ends in a different word, so at most one of them
                    // can match a given name.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VersionDetailsExecutableVersion", "HoneywellMbSecure.SpNameSuffix_VersionDetailsExecutableVersion");
                }

                else if (spName.EndsWith("SpNameSuffix_VersionDetailsConfigId"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VersionDetailsConfigId", "HoneywellMbSecure.SpNameSuffix_VersionDetailsConfigId");
                }

                else if (spName.EndsWith("SpNameSuffix_VersionDetailsConfigTimeStamp"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VersionDetailsConfigTimeStamp", "HoneywellMbSecure.SpNameSuffix_VersionDetailsConfigTimeStamp");
                }

                else if (spName.EndsWith("SpNameSuffix_VersionDetailsConfigCompatibleExecutable"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VersionDetailsConfigCompatibleExecutable", "HoneywellMbSecure.SpNameSuffix_VersionDetailsConfigCompatibleExecutable");
                }

                else if (spName.EndsWith("SpNameSuffix_VersionDetailsConfigChangeCounter"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VersionDetailsConfigChangeCounter", "HoneywellMbSecure.SpNameSuffix_VersionDetailsConfigChangeCounter");
                }

                else if (spName.EndsWith("SpNameSuffix_VersionDetailsConfigPanelState"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VersionDetailsConfigPanelState", "HoneywellMbSecure.SpNameSuffix_VersionDetailsConfigPanelState");
                }

                else if (spName.EndsWith("SpNameSuffix_VersionDetailsConfigRemoteClient"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VersionDetailsConfigRemoteClient", "HoneywellMbSecure.SpNameSuffix_VersionDetailsConfigRemoteClient");
                }

                else if (spName.EndsWith("SpNameSuffix_UpdateState"))
                {
                    // UpdateState is followed by its six phase endings. The bare test accepts only
                    // names that stop right after State, so a name ending in UpdateStateError
                    // reaches only the last branch of this run.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UpdateState", "HoneywellMbSecure.SpNameSuffix_UpdateState");
                }

                else if (spName.EndsWith("SpNameSuffix_UpdateStatePreparing"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UpdateStatePreparing", "HoneywellMbSecure.SpNameSuffix_UpdateStatePreparing");
                }

                else if (spName.EndsWith("SpNameSuffix_UpdateStateInProgress"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UpdateStateInProgress", "HoneywellMbSecure.SpNameSuffix_UpdateStateInProgress");
                }

                else if (spName.EndsWith("SpNameSuffix_UpdateStateRestartRequired"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UpdateStateRestartRequired", "HoneywellMbSecure.SpNameSuffix_UpdateStateRestartRequired");
                }

                else if (spName.EndsWith("SpNameSuffix_UpdateStateFinished"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UpdateStateFinished", "HoneywellMbSecure.SpNameSuffix_UpdateStateFinished");
                }

                else if (spName.EndsWith("SpNameSuffix_UpdateStateAbort"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UpdateStateAbort", "HoneywellMbSecure.SpNameSuffix_UpdateStateAbort");
                }

                else if (spName.EndsWith("SpNameSuffix_UpdateStateError"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UpdateStateError", "HoneywellMbSecure.SpNameSuffix_UpdateStateError");
                }

                else if (spName.EndsWith("SpNameSuffix_CoverContactRemoved"))
                {
                    // A run of single-condition literals begins here. Several of them have stem
                    // relatives elsewhere in the run, notably PowerLoss, LowAccu and the Accu and
                    // Voltage series.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_CoverContactRemoved", "HoneywellMbSecure.SpNameSuffix_CoverContactRemoved");
                }

                else if (spName.EndsWith("SpNameSuffix_Masked"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Masked", "HoneywellMbSecure.SpNameSuffix_Masked");
                }

                else if (spName.EndsWith("SpNameSuffix_CommunicationError"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_CommunicationError", "HoneywellMbSecure.SpNameSuffix_CommunicationError");
                }

                else if (spName.EndsWith("SpNameSuffix_SignalStrengthToLow"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SignalStrengthToLow", "HoneywellMbSecure.SpNameSuffix_SignalStrengthToLow");
                }

                else if (spName.EndsWith("SpNameSuffix_JamSignal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_JamSignal", "HoneywellMbSecure.SpNameSuffix_JamSignal");
                }

                else if (spName.EndsWith("SpNameSuffix_PowerLoss"))
                {
                    // PowerLoss is tested here, and PowerLossDelayed and PowerLossDelayedHigh much
                    // later. A name ending in PowerLossDelayedHigh fails both shorter tests
                    // because its last characters are High, so each of the three keys is reached
                    // only by its own ending.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PowerLoss", "HoneywellMbSecure.SpNameSuffix_PowerLoss");
                }

                else if (spName.EndsWith("SpNameSuffix_LowAccu"))
                {
                    // LowAccu, LowAccuDelayed, LowAccu2 and LowAccu2Delayed form a four-way stem
                    // group spread across the chain. Worked example: a name ending in
                    // SpNameSuffix_LowAccu2Delayed fails LowAccu and LowAccu2 because it ends in
                    // Delayed. It also fails LowAccuDelayed, because the character before Delayed
                    // is 2, not u. It matches only its own branch.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LowAccu", "HoneywellMbSecure.SpNameSuffix_LowAccu");
                }

                else if (spName.EndsWith("SpNameSuffix_LowBattery"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LowBattery", "HoneywellMbSecure.SpNameSuffix_LowBattery");
                }

                else if (spName.EndsWith("SpNameSuffix_RamError"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_RamError", "HoneywellMbSecure.SpNameSuffix_RamError");
                }

                else if (spName.EndsWith("SpNameSuffix_RomError"))
                {
                    // RamError and RomError differ in a single letter. Exact, case-sensitive
                    // matching is all that separates their keys.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_RomError", "HoneywellMbSecure.SpNameSuffix_RomError");
                }

                else if (spName.EndsWith("SpNameSuffix_BootloaderError"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BootloaderError", "HoneywellMbSecure.SpNameSuffix_BootloaderError");
                }

                else if (spName.EndsWith("SpNameSuffix_FirmwareIncompatible"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FirmwareIncompatible", "HoneywellMbSecure.SpNameSuffix_FirmwareIncompatible");
                }

                else if (spName.EndsWith("SpNameSuffix_WalkTestFailure"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_WalkTestFailure", "HoneywellMbSecure.SpNameSuffix_WalkTestFailure");
                }

                else if (spName.EndsWith("SpNameSuffix_CrcFailure"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_CrcFailure", "HoneywellMbSecure.SpNameSuffix_CrcFailure");
                }

                else if (spName.EndsWith("SpNameSuffix_WireFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_WireFault", "HoneywellMbSecure.SpNameSuffix_WireFault");
                }

                else if (spName.EndsWith("SpNameSuffix_GereralFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_GereralFault", "HoneywellMbSecure.SpNameSuffix_GereralFault");
                }

                else if (spName.EndsWith("SpNameSuffix_PowerLossDelayed"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PowerLossDelayed", "HoneywellMbSecure.SpNameSuffix_PowerLossDelayed");
                }

                else if (spName.EndsWith("SpNameSuffix_PowerLossDelayedHigh"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PowerLossDelayedHigh", "HoneywellMbSecure.SpNameSuffix_PowerLossDelayedHigh");
                }

                else if (spName.EndsWith("SpNameSuffix_EarthGroundFailure"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_EarthGroundFailure", "HoneywellMbSecure.SpNameSuffix_EarthGroundFailure");
                }

                else if (spName.EndsWith("SpNameSuffix_LowAccuDelayed"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LowAccuDelayed", "HoneywellMbSecure.SpNameSuffix_LowAccuDelayed");
                }

                else if (spName.EndsWith("SpNameSuffix_LowAccu2"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LowAccu2", "HoneywellMbSecure.SpNameSuffix_LowAccu2");
                }

                else if (spName.EndsWith("SpNameSuffix_LowAccu2Delayed"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LowAccu2Delayed", "HoneywellMbSecure.SpNameSuffix_LowAccu2Delayed");
                }

                else if (spName.EndsWith("SpNameSuffix_Accu1Bad"))
                {
                    // Accu1Bad, Accu2Bad, Accu1Loss and Accu2Loss differ by the digit or the final
                    // word, so each has its own branch and key. A digit with no literal of its
                    // own, such as Accu3Bad, matches none of them and falls through.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Accu1Bad", "HoneywellMbSecure.SpNameSuffix_Accu1Bad");
                }

                else if (spName.EndsWith("SpNameSuffix_Accu2Bad"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Accu2Bad", "HoneywellMbSecure.SpNameSuffix_Accu2Bad");
                }

                else if (spName.EndsWith("SpNameSuffix_Accu1Loss"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Accu1Loss", "HoneywellMbSecure.SpNameSuffix_Accu1Loss");
                }

                else if (spName.EndsWith("SpNameSuffix_Accu2Loss"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Accu2Loss", "HoneywellMbSecure.SpNameSuffix_Accu2Loss");
                }

                else if (spName.EndsWith("SpNameSuffix_BatteryLoss"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BatteryLoss", "HoneywellMbSecure.SpNameSuffix_BatteryLoss");
                }

                else if (spName.EndsWith("SpNameSuffix_BatteryOverload"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BatteryOverload", "HoneywellMbSecure.SpNameSuffix_BatteryOverload");
                }

                else if (spName.EndsWith("SpNameSuffix_BatteryOverTemperature"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_BatteryOverTemperature", "HoneywellMbSecure.SpNameSuffix_BatteryOverTemperature");
                }

                else if (spName.EndsWith("SpNameSuffix_ElectricCurrentBig"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ElectricCurrentBig", "HoneywellMbSecure.SpNameSuffix_ElectricCurrentBig");
                }

                else if (spName.EndsWith("SpNameSuffix_PowerSupplyUnitLoss"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PowerSupplyUnitLoss", "HoneywellMbSecure.SpNameSuffix_PowerSupplyUnitLoss");
                }

                else if (spName.EndsWith("SpNameSuffix_VoltagePanelLow"))
                {
                    // The Voltage literals pair Panel, Extern1, Extern2 and Extern3 with Low and
                    // Loss endings, eight literals in all. As with the Accu series, a number
                    // without its own literal falls through every branch.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VoltagePanelLow", "HoneywellMbSecure.SpNameSuffix_VoltagePanelLow");
                }

                else if (spName.EndsWith("SpNameSuffix_VoltageExtern1Low"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VoltageExtern1Low", "HoneywellMbSecure.SpNameSuffix_VoltageExtern1Low");
                }

                else if (spName.EndsWith("SpNameSuffix_VoltageExtern2Low"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VoltageExtern2Low", "HoneywellMbSecure.SpNameSuffix_VoltageExtern2Low");
                }

                else if (spName.EndsWith("SpNameSuffix_VoltageExtern3Low"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VoltageExtern3Low", "HoneywellMbSecure.SpNameSuffix_VoltageExtern3Low");
                }

                else if (spName.EndsWith("SpNameSuffix_VoltagePanelLoss"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VoltagePanelLoss", "HoneywellMbSecure.SpNameSuffix_VoltagePanelLoss");
                }

                else if (spName.EndsWith("SpNameSuffix_VoltageExtern1Loss"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VoltageExtern1Loss", "HoneywellMbSecure.SpNameSuffix_VoltageExtern1Loss");
                }

                else if (spName.EndsWith("SpNameSuffix_VoltageExtern2Loss"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VoltageExtern2Loss", "HoneywellMbSecure.SpNameSuffix_VoltageExtern2Loss");
                }

                else if (spName.EndsWith("SpNameSuffix_VoltageExtern3Loss"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_VoltageExtern3Loss", "HoneywellMbSecure.SpNameSuffix_VoltageExtern3Loss");
                }

                else if (spName.EndsWith("SpNameSuffix_AccuTest"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccuTest", "HoneywellMbSecure.SpNameSuffix_AccuTest");
                }

                else if (spName.EndsWith("SpNameSuffix_WifiFault"))
                {
                    // The interface literals Wifi, Wan, Lan, Zwave, Audio and Usbotg all end in
                    // Fault and are told apart only by the word before it. GereralFault and
                    // WireFault above belong to the same pattern.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_WifiFault", "HoneywellMbSecure.SpNameSuffix_WifiFault");
                }

                else if (spName.EndsWith("SpNameSuffix_WanFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_WanFault", "HoneywellMbSecure.SpNameSuffix_WanFault");
                }

                else if (spName.EndsWith("SpNameSuffix_LanFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LanFault", "HoneywellMbSecure.SpNameSuffix_LanFault");
                }

                else if (spName.EndsWith("SpNameSuffix_ZwaveFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ZwaveFault", "HoneywellMbSecure.SpNameSuffix_ZwaveFault");
                }

                else if (spName.EndsWith("SpNameSuffix_AudioFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AudioFault", "HoneywellMbSecure.SpNameSuffix_AudioFault");
                }

                else if (spName.EndsWith("SpNameSuffix_UsbotgFault"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UsbotgFault", "HoneywellMbSecure.SpNameSuffix_UsbotgFault");
                }

                else if (spName.EndsWith("SpNameSuffix_CallularFailure"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_CallularFailure", "HoneywellMbSecure.SpNameSuffix_CallularFailure");
                }

                else if (spName.EndsWith("SpNameSuffix_ReportingFailure"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ReportingFailure", "HoneywellMbSecure.SpNameSuffix_ReportingFailure");
                }

                else if (spName.EndsWith("SpNameSuffix_DownloaderFailure"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DownloaderFailure", "HoneywellMbSecure.SpNameSuffix_DownloaderFailure");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorLockingError"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorLockingError", "HoneywellMbSecure.SpNameSuffix_DoorLockingError");
                }

                else if (spName.EndsWith("SpNameSuffix_HighSense"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_HighSense", "HoneywellMbSecure.SpNameSuffix_HighSense");
                }

                else if (spName.EndsWith("SpNameSuffix_LowSense"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_LowSense", "HoneywellMbSecure.SpNameSuffix_LowSense");
                }

                else if (spName.EndsWith("SpNameSuffix_WrongHead"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_WrongHead", "HoneywellMbSecure.SpNameSuffix_WrongHead");
                }

                else if (spName.EndsWith("SpNameSuffix_CellTrouble"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_CellTrouble", "HoneywellMbSecure.SpNameSuffix_CellTrouble");
                }

                else if (spName.EndsWith("SpNameSuffix_CellEndOfLife"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_CellEndOfLife", "HoneywellMbSecure.SpNameSuffix_CellEndOfLife");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleCircuitBreak"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleCircuitBreak", "HoneywellMbSecure.SpNameSuffix_TroubleCircuitBreak");
                }

                else if (spName.EndsWith("SpNameSuffix_TroubleShortCirquit"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TroubleShortCirquit", "HoneywellMbSecure.SpNameSuffix_TroubleShortCirquit");
                }

                else if (spName.EndsWith("SpNameSuffix_WalkTestState"))
                {
                    // WalkTestState, the WalkTestFailure literal above, and the SetWalkTest and
                    // PeripheralStart/StopWalkTest literals below are all distinct. None ends with
                    // another, so each keeps its own key.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_WalkTestState", "HoneywellMbSecure.SpNameSuffix_WalkTestState");
                }

                else if (spName.EndsWith("SpNameSuffix_Maintenence"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Maintenence", "HoneywellMbSecure.SpNameSuffix_Maintenence");
                }

                else if (spName.EndsWith("SpNameSuffix_TestState"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_TestState", "HoneywellMbSecure.SpNameSuffix_TestState");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearAlarmAll"))
                {
                    // The ClearAlarm literals (All, Always, Fire, Intruder, Panic, Tamper,
                    // Technical) open a run of command-style names. ClearAlarmAll and
                    // ClearAlarmAlways both start with ClearAlarmAl, but matching looks only at
                    // the ending, so neither can match the other's name.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearAlarmAll", "HoneywellMbSecure.SpNameSuffix_ClearAlarmAll");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearAlarmAlways"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearAlarmAlways", "HoneywellMbSecure.SpNameSuffix_ClearAlarmAlways");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearAlarmFire"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearAlarmFire", "HoneywellMbSecure.SpNameSuffix_ClearAlarmFire");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearAlarmIntruder"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearAlarmIntruder", "HoneywellMbSecure.SpNameSuffix_ClearAlarmIntruder");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearAlarmPanic"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearAlarmPanic", "HoneywellMbSecure.SpNameSuffix_ClearAlarmPanic");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearAlarmTamper"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearAlarmTamper", "HoneywellMbSecure.SpNameSuffix_ClearAlarmTamper");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearAlarmTechnical"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearAlarmTechnical", "HoneywellMbSecure.SpNameSuffix_ClearAlarmTechnical");
                }

                else if (spName.EndsWith("SpNameSuffix_SetArmModeDisarmed"))
                {
                    // SetArmMode repeats the SetState stem pattern: FullSet and FullSetMax, then
                    // PartSet, PartSetInstant and PartSetNight. These do not collide with SetState
                    // names, because the text before FullSet or PartSet is ArmMode, not State.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetArmModeDisarmed", "HoneywellMbSecure.SpNameSuffix_SetArmModeDisarmed");
                }

                else if (spName.EndsWith("SpNameSuffix_SetArmModeFullSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetArmModeFullSet", "HoneywellMbSecure.SpNameSuffix_SetArmModeFullSet");
                }

                else if (spName.EndsWith("SpNameSuffix_SetArmModeFullSetMax"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetArmModeFullSetMax", "HoneywellMbSecure.SpNameSuffix_SetArmModeFullSetMax");
                }

                else if (spName.EndsWith("SpNameSuffix_SetArmModePartSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetArmModePartSet", "HoneywellMbSecure.SpNameSuffix_SetArmModePartSet");
                }

                else if (spName.EndsWith("SpNameSuffix_SetArmModePartSetInstant"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetArmModePartSetInstant", "HoneywellMbSecure.SpNameSuffix_SetArmModePartSetInstant");
                }

                else if (spName.EndsWith("SpNameSuffix_SetArmModePartSetNight"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetArmModePartSetNight", "HoneywellMbSecure.SpNameSuffix_SetArmModePartSetNight");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearReleases"))
                {
                    // A name ending in SpNameSuffix_InputClearReleases is not caught by this
                    // ClearReleases test, because the characters before ClearReleases are Input,
                    // not the SpNameSuffix_ prefix.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearReleases", "HoneywellMbSecure.SpNameSuffix_ClearReleases");
                }

                else if (spName.EndsWith("SpNameSuffix_ClearTroubles"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_ClearTroubles", "HoneywellMbSecure.SpNameSuffix_ClearTroubles");
                }

                else if (spName.EndsWith("SpNameSuffix_SetOmitStateOmit"))
                {
                    // SetOmitStateUnomit is written with a lower-case o, while OmitStateUnOmit
                    // above uses a capital O. Because the comparison is case-sensitive, each
                    // branch accepts only names built with its own casing.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetOmitStateOmit", "HoneywellMbSecure.SpNameSuffix_SetOmitStateOmit");
                }

                else if (spName.EndsWith("SpNameSuffix_SetOmitStateUnomit"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetOmitStateUnomit", "HoneywellMbSecure.SpNameSuffix_SetOmitStateUnomit");
                }

                else if (spName.EndsWith("SpNameSuffix_SetBypassStateBypass"))
                {
                    // SetBypassStateBypass and SetBypassStateNormal differ only in the final word.
                    // The PartitionMemberBypassState pair below uses the same endings behind a
                    // different stem.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetBypassStateBypass", "HoneywellMbSecure.SpNameSuffix_SetBypassStateBypass");
                }

                else if (spName.EndsWith("SpNameSuffix_SetBypassStateNormal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetBypassStateNormal", "HoneywellMbSecure.SpNameSuffix_SetBypassStateNormal");
                }

                else if (spName.EndsWith("SpNameSuffix_SetAlarmSilence"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetAlarmSilence", "HoneywellMbSecure.SpNameSuffix_SetAlarmSilence");
                }

                else if (spName.EndsWith("SpNameSuffix_SetWalkTestStart"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetWalkTestStart", "HoneywellMbSecure.SpNameSuffix_SetWalkTestStart");
                }

                else if (spName.EndsWith("SpNameSuffix_SetWalkTestStop"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SetWalkTestStop", "HoneywellMbSecure.SpNameSuffix_SetWalkTestStop");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberBypassStateBypass"))
                {
                    // The PartitionMember literals start with the bypass pair, then OmitOverride
                    // and OmitNoOverride, then the bare PartitionMemberOmit and its UnOmit and
                    // OmitWhen variants. Example: a name ending in PartitionMemberOmitNoOverride
                    // fails the OmitOverride test because the characters before Override are No,
                    // not Omit.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberBypassStateBypass", "HoneywellMbSecure.SpNameSuffix_PartitionMemberBypassStateBypass");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberBypassStateNormal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberBypassStateNormal", "HoneywellMbSecure.SpNameSuffix_PartitionMemberBypassStateNormal");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberOmitOverride"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberOmitOverride", "HoneywellMbSecure.SpNameSuffix_PartitionMemberOmitOverride");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberOmitNoOverride"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberOmitNoOverride", "HoneywellMbSecure.SpNameSuffix_PartitionMemberOmitNoOverride");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberOmit"))
                {
                    // The bare PartitionMemberOmit comes after its longer relatives, but that
                    // order is not what keeps them apart. A name ending in
                    // PartitionMemberOmitOverride already fails this test because it ends in
                    // Override.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberOmit", "HoneywellMbSecure.SpNameSuffix_PartitionMemberOmit");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberUnOmit"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberUnOmit", "HoneywellMbSecure.SpNameSuffix_PartitionMemberUnOmit");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberOmitWhenUnset"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberOmitWhenUnset", "HoneywellMbSecure.SpNameSuffix_PartitionMemberOmitWhenUnset");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial"))
                {
                    // This literal ends in OrPartial, while its OmitState counterpart ends in
                    // OrPartialSet. The next literal writes Fullset with a lower-case s, where
                    // OmitStateOmitWhenFullSet uses FullSet. Each literal matches only names built
                    // with its exact text.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial", "HoneywellMbSecure.SpNameSuffix_PartitionMemberOmitWhenUnsetOrPartial");
                }

                else if (spName.EndsWith("SpNameSuffix_PartitionMemberOmitWhenFullset"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartitionMemberOmitWhenFullset", "HoneywellMbSecure.SpNameSuffix_PartitionMemberOmitWhenFullset");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessPoint_RangeTestStart"))
                {
                    // This literal has an underscore after AccessPoint, and the match includes
                    // that underscore. A name ending in AccessPointRangeTestStart without it
                    // matches no branch.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessPoint_RangeTestStart", "HoneywellMbSecure.SpNameSuffix_AccessPoint_RangeTestStart");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessPoint_RangeTestStop"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessPoint_RangeTestStop", "HoneywellMbSecure.SpNameSuffix_AccessPoint_RangeTestStop");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSetBlockStateBlock"))
                {
                    // A name ending in DoorSetBlockStateUnBlock fails the Block test in this
                    // branch. The character before the final Block is n there, where the literal
                    // has e.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSetBlockStateBlock", "HoneywellMbSecure.SpNameSuffix_DoorSetBlockStateBlock");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSetBlockStateUnBlock"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSetBlockStateUnBlock", "HoneywellMbSecure.SpNameSuffix_DoorSetBlockStateUnBlock");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSetLatchStateLatch"))
                {
                    // The DoorSetLatchState literals write UnLatch with a capital L, while
                    // LatchStateUnlatch and LatchSenseStateUnlatch above use a lower-case l.
                    // Case-sensitive matching keeps each spelling bound to its own branch.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSetLatchStateLatch", "HoneywellMbSecure.SpNameSuffix_DoorSetLatchStateLatch");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSetLatchStatePermanentLatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSetLatchStatePermanentLatch", "HoneywellMbSecure.SpNameSuffix_DoorSetLatchStatePermanentLatch");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSetLatchStateUnLatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSetLatchStateUnLatch", "HoneywellMbSecure.SpNameSuffix_DoorSetLatchStateUnLatch");
                }

                else if (spName.EndsWith("SpNameSuffix_DoorSetLatchStatePermanentUnLatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_DoorSetLatchStatePermanentUnLatch", "HoneywellMbSecure.SpNameSuffix_DoorSetLatchStatePermanentUnLatch");
                }

                else if (spName.EndsWith("SpNameSuffix_PeripheralStartLedTest"))
                {
                    // The Peripheral literals for LED and walk tests put Start or Stop before the
                    // test name, so each ends in LedTest or WalkTest and is told apart by the verb
                    // in front.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PeripheralStartLedTest", "HoneywellMbSecure.SpNameSuffix_PeripheralStartLedTest");
                }

                else if (spName.EndsWith("SpNameSuffix_PeripheralStopLedTest"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PeripheralStopLedTest", "HoneywellMbSecure.SpNameSuffix_PeripheralStopLedTest");
                }

                else if (spName.EndsWith("SpNameSuffix_PeripheralStartWalkTest"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PeripheralStartWalkTest", "HoneywellMbSecure.SpNameSuffix_PeripheralStartWalkTest");
                }

                else if (spName.EndsWith("SpNameSuffix_PeripheralStopWalkTest"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PeripheralStopWalkTest", "HoneywellMbSecure.SpNameSuffix_PeripheralStopWalkTest");
                }

                else if (spName.EndsWith("SpNameSuffix_InputClearReleases"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_InputClearReleases", "HoneywellMbSecure.SpNameSuffix_InputClearReleases");
                }

                else if (spName.EndsWith("SpNameSuffix_InputReleaseStateNormal"))
                {
                    // The Input and Output release literals each end in Normal or Release, and the
                    // Input or Output word keeps them apart. LatchPhysicalStateRelease above is
                    // likewise separate because its stem differs.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_InputReleaseStateNormal", "HoneywellMbSecure.SpNameSuffix_InputReleaseStateNormal");
                }

                else if (spName.EndsWith("SpNameSuffix_InputReleaseStateRelease"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_InputReleaseStateRelease", "HoneywellMbSecure.SpNameSuffix_InputReleaseStateRelease");
                }

                else if (spName.EndsWith("SpNameSuffix_OutputReleaseStateNormal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OutputReleaseStateNormal", "HoneywellMbSecure.SpNameSuffix_OutputReleaseStateNormal");
                }

                else if (spName.EndsWith("SpNameSuffix_OutputReleaseStateRelease"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_OutputReleaseStateRelease", "HoneywellMbSecure.SpNameSuffix_OutputReleaseStateRelease");
                }

                else if (spName.EndsWith("SpNameSuffix_MacrosDisable"))
                {
                    // The Macros literals are Disable, EnableForUser, EnableForUserAndProcesses,
                    // Start and Stop. Names ending in EnableForUserAndProcesses fail the
                    // EnableForUser test because they end in AndProcesses.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MacrosDisable", "HoneywellMbSecure.SpNameSuffix_MacrosDisable");
                }

                else if (spName.EndsWith("SpNameSuffix_MacrosEnableForUser"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MacrosEnableForUser", "HoneywellMbSecure.SpNameSuffix_MacrosEnableForUser");
                }

                else if (spName.EndsWith("SpNameSuffix_MacrosEnableForUserAndProcesses"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MacrosEnableForUserAndProcesses", "HoneywellMbSecure.SpNameSuffix_MacrosEnableForUserAndProcesses");
                }
                
                else if (spName.EndsWith("SpNameSuffix_MacrosStart"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MacrosStart", "HoneywellMbSecure.SpNameSuffix_MacrosStart");
                }

                else if (spName.EndsWith("SpNameSuffix_MacrosStop"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MacrosStop", "HoneywellMbSecure.SpNameSuffix_MacrosStop");
                }

                else if (spName.EndsWith("SpNameSuffix_FullAlarmStateAlways"))
                {
                    // The FullAlarmState family repeats the six alarm endings behind the Full
                    // stem. Like the Local family, it never reaches the plain AlarmState branches,
                    // because the prefix must sit directly before AlarmState.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FullAlarmStateAlways", "HoneywellMbSecure.SpNameSuffix_FullAlarmStateAlways");
                }

                else if (spName.EndsWith("SpNameSuffix_FullAlarmStateFire"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FullAlarmStateFire", "HoneywellMbSecure.SpNameSuffix_FullAlarmStateFire");
                }

                else if (spName.EndsWith("SpNameSuffix_FullAlarmStateIntruder"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FullAlarmStateIntruder", "HoneywellMbSecure.SpNameSuffix_FullAlarmStateIntruder");
                }

                else if (spName.EndsWith("SpNameSuffix_FullAlarmStatePanic"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FullAlarmStatePanic", "HoneywellMbSecure.SpNameSuffix_FullAlarmStatePanic");
                }

                else if (spName.EndsWith("SpNameSuffix_FullAlarmStateTamper"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FullAlarmStateTamper", "HoneywellMbSecure.SpNameSuffix_FullAlarmStateTamper");
                }

                else if (spName.EndsWith("SpNameSuffix_FullAlarmStateTechnical"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FullAlarmStateTechnical", "HoneywellMbSecure.SpNameSuffix_FullAlarmStateTechnical");
                }

                else if (spName.EndsWith("SpNameSuffix_SilentAlarmStateAlways"))
                {
                    // The SilentAlarmState family repeats the same six endings behind the Silent
                    // stem, with its own resource keys.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SilentAlarmStateAlways", "HoneywellMbSecure.SpNameSuffix_SilentAlarmStateAlways");
                }

                else if (spName.EndsWith("SpNameSuffix_SilentAlarmStateFire"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SilentAlarmStateFire", "HoneywellMbSecure.SpNameSuffix_SilentAlarmStateFire");
                }

                else if (spName.EndsWith("SpNameSuffix_SilentAlarmStateIntruder"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SilentAlarmStateIntruder", "HoneywellMbSecure.SpNameSuffix_SilentAlarmStateIntruder");
                }

                else if (spName.EndsWith("SpNameSuffix_SilentAlarmStatePanic"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SilentAlarmStatePanic", "HoneywellMbSecure.SpNameSuffix_SilentAlarmStatePanic");
                }
                
                else if (spName.EndsWith("SpNameSuffix_SilentAlarmStateTamper"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SilentAlarmStateTamper", "HoneywellMbSecure.SpNameSuffix_SilentAlarmStateTamper");
                }

                else if (spName.EndsWith("SpNameSuffix_SilentAlarmStateTechnical"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_SilentAlarmStateTechnical", "HoneywellMbSecure.SpNameSuffix_SilentAlarmStateTechnical");
                }

                else if (spName.EndsWith("SpNameSuffix_Lockout"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_Lockout", "HoneywellMbSecure.SpNameSuffix_Lockout");
                }

                else if (spName.EndsWith("SpNameSuffix_FailAttemptTrigger"))
                {
                    // These literals end in Trigger, but each has a different word in front. None
                    // of them can capture the AccessGrantedTrigger or AccessDeniedTrigger names
                    // below.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FailAttemptTrigger", "HoneywellMbSecure.SpNameSuffix_FailAttemptTrigger");
                }

                else if (spName.EndsWith("SpNameSuffix_MpaTimeoutTrigger"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MpaTimeoutTrigger", "HoneywellMbSecure.SpNameSuffix_MpaTimeoutTrigger");
                }

                else if (spName.EndsWith("SpNameSuffix_UserValidTrigger"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UserValidTrigger", "HoneywellMbSecure.SpNameSuffix_UserValidTrigger");
                }

                else if (spName.EndsWith("SpNameSuffix_UserInvalidTrigger"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UserInvalidTrigger", "HoneywellMbSecure.SpNameSuffix_UserInvalidTrigger");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessGrantedTrigger"))
                {
                    // The bare AccessGrantedTrigger test matches only names that stop at Trigger.
                    // The Normal, Duress and Mpa endings that follow go past Trigger and reach
                    // their own branches.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessGrantedTrigger", "HoneywellMbSecure.SpNameSuffix_AccessGrantedTrigger");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessGrantedTriggerNormal"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessGrantedTriggerNormal", "HoneywellMbSecure.SpNameSuffix_AccessGrantedTriggerNormal");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessGrantedTriggerDuress"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessGrantedTriggerDuress", "HoneywellMbSecure.SpNameSuffix_AccessGrantedTriggerDuress");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessGrantedTriggerMpa"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessGrantedTriggerMpa", "HoneywellMbSecure.SpNameSuffix_AccessGrantedTriggerMpa");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTrigger"))
                {
                    // AccessDeniedTrigger is followed by its reason variants, each ending in a
                    // reason word from NoMatch to Unknown. As with the granted case, the bare
                    // literal matches only names that end in Trigger itself.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTrigger", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTrigger");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerNoMatch"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerNoMatch", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerNoMatch");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerUserDisabled"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerUserDisabled", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerUserDisabled");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerUserExpired"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerUserExpired", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerUserExpired");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerUserNotActiveYet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerUserNotActiveYet", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerUserNotActiveYet");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerNoGroup"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerNoGroup", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerNoGroup");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerGroupDisabled"))
                {
                    // GroupDisabled, UserDisabled and ModeDisabled share the Disabled ending and
                    // are separated only by the word before it.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerGroupDisabled", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerGroupDisabled");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerNoAccessPoint"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerNoAccessPoint", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerNoAccessPoint");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerNoPartition"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerNoPartition", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerNoPartition");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerNoScheduleActive"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerNoScheduleActive", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerNoScheduleActive");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerAPBError"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerAPBError", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerAPBError");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerMPAError"))
                {
                    // APBError and MPAError are upper case, while AccessGrantedTriggerMpa and
                    // MpaTimeoutTrigger use Mpa. Case-sensitive comparison keeps the two spellings
                    // apart.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerMPAError", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerMPAError");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerNoReadyState"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerNoReadyState", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerNoReadyState");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerNoMacro"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerNoMacro", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerNoMacro");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerNoDoorCode"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerNoDoorCode", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerNoDoorCode");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerWrongToken"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerWrongToken", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerWrongToken");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerModeDisabled"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerModeDisabled", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerModeDisabled");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerUserDifferent"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerUserDifferent", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerUserDifferent");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerInputTimeout"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerInputTimeout", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerInputTimeout");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerPartitionFullSet"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerPartitionFullSet", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerPartitionFullSet");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerDoorLocking"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerDoorLocking", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerDoorLocking");
                }

                else if (spName.EndsWith("SpNameSuffix_AccessDeniedTriggerUnknown"))
                {
                    // Unknown is a literal like the others. It does not collect reasons that have
                    // no branch: those names end in some other text and fall through the whole
                    // chain.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_AccessDeniedTriggerUnknown", "HoneywellMbSecure.SpNameSuffix_AccessDeniedTriggerUnknown");
                }

                else if (spName.EndsWith("SpNameSuffix_FullSetGranted"))
                {
                    // The Granted and Denied pairs for FullSet, PartSet, Unset and Macro end the
                    // chain. Each pair is told apart by its last word.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FullSetGranted", "HoneywellMbSecure.SpNameSuffix_FullSetGranted");
                }

                else if (spName.EndsWith("SpNameSuffix_FullSetDenied"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_FullSetDenied", "HoneywellMbSecure.SpNameSuffix_FullSetDenied");
                }

                else if (spName.EndsWith("SpNameSuffix_PartSetGranted"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartSetGranted", "HoneywellMbSecure.SpNameSuffix_PartSetGranted");
                }

                else if (spName.EndsWith("SpNameSuffix_PartSetDenied"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_PartSetDenied", "HoneywellMbSecure.SpNameSuffix_PartSetDenied");
                }

                else if (spName.EndsWith("SpNameSuffix_UnsetGranted"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UnsetGranted", "HoneywellMbSecure.SpNameSuffix_UnsetGranted");
                }

                else if (spName.EndsWith("SpNameSuffix_UnsetDenied"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_UnsetDenied", "HoneywellMbSecure.SpNameSuffix_UnsetDenied");
                }

                else if (spName.EndsWith("SpNameSuffix_MacroGranted"))
                {
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MacroGranted", "HoneywellMbSecure.SpNameSuffix_MacroGranted");
                }

                else if (spName.EndsWith("SpNameSuffix_MacroDenied"))
                {
                    // This is the last branch, and there is no final else. A name matching none of
                    // the literals leaves spinf.DisplayName as the caller passed it, and only the
                    // folder and component-name steps below can still change it.
                    spinf.DisplayName = TranslateDynSpName(spName, "SpNameSuffix_MacroDenied", "HoneywellMbSecure.SpNameSuffix_MacroDenied");
                }

                // Translate Folder Names
                if (spinf.DisplayName.Contains("SpNameFolderPartitions"))
                {
                    // Folder tokens are replaced after suffix translation, so they are searched
                    // for in the text the chain produced or in the caller's own display name.
                    // Replace swaps every occurrence for the string PDRes.GetString returns for
                    // the HoneywellMbSecure key of the same token. If DisplayName is null at this
                    // point, the Contains test throws and control goes to the empty catch.
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderPartitions", PDRes.GetString("HoneywellMbSecure.SpNameFolderPartitions"));
                }

                // Each token is tested separately, so a display name with several folder tokens
                // gets each one translated in turn. String.Contains and Replace compare ordinally,
                // so a token is found only with exactly this casing.
                if (spinf.DisplayName.Contains("SpNameFolderAccessPoints"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderAccessPoints", PDRes.GetString("HoneywellMbSecure.SpNameFolderAccessPoints"));
                }

                // The text that replaces one token is searched by the later tests too. If a
                // translated folder name contained one of the later tokens, that token would be
                // replaced as well.
                if (spinf.DisplayName.Contains("SpNameFolderDetectorGroups"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderDetectorGroups", PDRes.GetString("HoneywellMbSecure.SpNameFolderDetectorGroups"));
                }

                if (spinf.DisplayName.Contains("SpNameFolderDoors"))
                {
                    // SpNameFolderDoors does not occur inside any other folder token, and none of
                    // the ten tokens occurs inside another. The order of these tests therefore
                    // does not decide which token a piece of text belongs to.
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderDoors", PDRes.GetString("HoneywellMbSecure.SpNameFolderDoors"));
                }

                if (spinf.DisplayName.Contains("SpNameFolderPeripheral"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderPeripheral", PDRes.GetString("HoneywellMbSecure.SpNameFolderPeripheral"));
                }

                if (spinf.DisplayName.Contains("SpNameFolderInputs"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderInputs", PDRes.GetString("HoneywellMbSecure.SpNameFolderInputs"));
                }

                if (spinf.DisplayName.Contains("SpNameFolderOutputs"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderOutputs", PDRes.GetString("HoneywellMbSecure.SpNameFolderOutputs"));
                }

                if (spinf.DisplayName.Contains("SpNameFolderPir"))
                {
                    // SpNameFolderPir is not part of SpNameFolderPeripheral or
                    // SpNameFolderPartitions, since the characters after SpNameFolderP differ, so
                    // the three tokens are replaced independently.
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderPir", PDRes.GetString("HoneywellMbSecure.SpNameFolderPir"));
                }

                if (spinf.DisplayName.Contains("SpNameFolderSmokeDetectors"))
                {
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderSmokeDetectors", PDRes.GetString("HoneywellMbSecure.SpNameFolderSmokeDetectors"));
                }

                if (spinf.DisplayName.Contains("SpNameFolderMacros"))
                {
                    // After this test, every folder token listed above has been replaced wherever
                    // it appeared with exact casing. Any <id> markers are left for the loop that
                    // follows.
                    spinf.DisplayName = spinf.DisplayName.Replace("SpNameFolderMacros", PDRes.GetString("HoneywellMbSecure.SpNameFolderMacros"));
                }


                // Translate Component Names
                string[] pars = spinf.DisplayName.Split('<');
                // Splitting on '<' gives the text after each opening bracket. The pieces are
                // computed once from the current string, so replacements made in the loop do not
                // change which pieces are visited. Example: "Doors.<7>.Alarm" splits into "Doors."
                // and "7>.Alarm". The second piece holds '>', so its id is "7". If _idsToNames has
                // key "7" with Name Front, the result is "Doors.Front (7).Alarm".
                foreach (var par in pars)
                {
                    // Pieces without '>' are either the text before the first '<' or follow an
                    // unclosed '<'. They are skipped, so a lone '<' never triggers a lookup.
                    if (par.Contains(">"))
                    {
                        // Split always yields at least one element, so par2[0] exists. An empty
                        // id, from "<>", is looked up like any other.
                        string[] par2 = par.Split('>');
                        // Only the text before the first '>' becomes the id. Anything after it,
                        // including more '>' characters, is ignored for this piece.
                        string idS = par2[0];
                        // An id not found in _idsToNames is left in the display name as <id>, so
                        // an unmapped component shows its raw marker.
                        if (_idsToNames.ContainsKey(idS))
                        {
                            // Replace rewrites every occurrence of this marker. A later piece with
                            // the same id then finds nothing left to replace. If the mapped entry
                            // were null, reading Name would throw, and the empty catch would end
                            // translation with the earlier replacements kept.
                            spinf.DisplayName = spinf.DisplayName.Replace("<" + par2[0] + ">", _idsToNames[idS].Name + " (" + idS + ")");
                        }
                    }

                }
            }
            catch (Exception)
            {
                
            }

            // This check runs after the try/catch, so it also runs when translation stopped
            // part-way and then copies that partial result. The null-or-empty check keeps a blank
            // outcome from overwriting the SharedProperty's existing name.
            if (spADINF != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                // The property found by internal name gets the same text that spinf now carries,
                // so the two agree when the method returns.
                spADINF.DisplayName = spinf.DisplayName;
            }


        }


    }
}
