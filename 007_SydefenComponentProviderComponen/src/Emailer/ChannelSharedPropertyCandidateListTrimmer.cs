/*
 * Reconciles an old list of channel candidates with a new one and keeps three string shared
 * properties per channel in step, both in the bag and on the net. Trim first calls
 * CompareListsAndUpdateEqualSharedProperties. That step copies data into matched old candidates,
 * renames their three properties when the channel name changed, and sorts the other candidates
 * into removal and addition lists. Trim then deletes the three properties of each removed channel
 * through RemoveSp and creates three for each added one. The old list is edited in place, so after
 * Trim it holds the added candidates and no longer holds the removed ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EMailer;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.Emailer
{
    /// <summary>
    /// Geschaeftslogik: Ein Kanal fuehrt am Ende zu 3 Sharedproperties.
    /// </summary>
    public class ChannelSharedPropertyCandidateListTrimmer
    {
        /// <summary>
        /// newList is only read, while oldList, spbag and the net are changed. Each candidate being
        /// removed or added is cast to FilterTokenChannel, so any other type makes the cast throw
        /// partway through Trim.
        /// </summary>
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            // Both lists start empty and are filled only by the comparison step, one with
            // candidates to add and one with candidates to drop.
            List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

            // Die beiden Listen so anpassen, dass sie konsistent sind.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

            // Ueber die SPCandidates die wir zu loeschen haben iterieren und die SP
            // aus dem Net loeschen.
            foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
            {
                FilterTokenChannel channel = (FilterTokenChannel)candidate;
                // Property names come from the channel name plus one of three suffixes, the same
                // three used for creation and renaming. If the suffixes here diverge from those,
                // RemoveSp finds no property and only logs an error.
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MailsContent"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MailsFileAttachments"));
                RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MailsFileAttachmentContent"));

                // Candidates leave oldList only here, after the comparison has finished walking
                // it, so oldList is not changed while its enumerator is in use.
                oldList.RemoveCandidate(candidate);
            }
            // für jeden Kanal 3 SPs
            foreach (ISharedPropertyCandidate candidate in NewCandidates)
            {
                FilterTokenChannel channel = (FilterTokenChannel)candidate;
                // Each property is created as a String with no extra types and no value delegates,
                // under the component ID supplied by delcompid.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MailsContent"), typeof(System.String), (Type[])null, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)null, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MailsFileAttachments"), typeof(System.String), (Type[])null, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)null, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false, false);
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffix_MailsFileAttachmentContent"), typeof(System.String), (Type[])null, (SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate)null, (SharedProperty.RequestValueFromCommunicationFrameworkDelegate)null, false, false);

                // The candidate joins oldList only after its three properties exist, so the next
                // call treats it as an existing channel.
                oldList.AddCandidate(candidate);
            }
        }

        /// <summary>
        /// Deletes one property from the net first and then from the bag. Failures never propagate:
        /// a missing property or any exception is only traced as an error, so the remaining
        /// removals in Trim still run.
        /// </summary>
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
                if (sp != null)
                {
                    // delete SP from net
                    cfac.DeleteSPFromNet(sp);
                    // remove SP from bag
                    spbag.RemoveSharedProperty(sp);
                }
                else
                {
                    SimpleTrace.Error("ComponentTemplate Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error("ComponentTemplate Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }

        /// <summary>
        /// Alle vorhandenen OldCandidates werden in der NewList gesucht und aktualisiert. Hat sich der Kanalname
        /// geaendert, werden die drei SPs umbenannt; existiert der neue Name bereits, werden die Namen getauscht.
        /// OldCandidates, die nicht mehr in der NewList sind, kommen in "RemoveCandidates".
        /// Die Candidates aus der NewList, die noch nicht in der OldList sind, kommen in "NewCandidates".
        /// </summary>
        private static void CompareListsAndUpdateEqualSharedProperties(
            ISharedPropertyCandidateList newList,
            ISharedPropertyCandidateList oldList,
            List<ISharedPropertyCandidate> NewCandidates,
            List<ISharedPropertyCandidate> RemoveCandidates,
            ISharedPropertyBag spbag,
            IComponentCommunicationFacade cfac,
            GetComponentIDDelegate delcompid)
        {
            // Keyed by the property's current name, this holds renames whose target name is
            // already taken. A second entry for the same name replaces the first.
            Hashtable swapcandidates = new Hashtable(); 

            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate oldsp = (ISharedPropertyCandidate)enumerator.Current;
                // A null result means the channel no longer exists in the new list.
                ISharedPropertyCandidate newsp = newList.GetCandidate(oldsp);
                if (newsp != null)
                {
                    // Both names are read before CopyFrom, so the old name survives whatever the
                    // copy overwrites.
                    string oldchannelname = oldsp.GetName();
                    string newchannelname = newsp.GetName();

                    // beide sind in der Liste vorhanden. Daten aktualisieren.
                    oldsp.CopyFrom(newsp);
                    // Tausche die Namen der vorhandenen sp.
                    if (oldchannelname != newchannelname)
                    {
                        // drei SP benennen
                        StringList NamesOld = new StringList();
                        StringList NamesNew = new StringList();

                        NamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldchannelname, "SpSuffix_MailsContent"));
                        NamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldchannelname, "SpSuffix_MailsFileAttachments"));
                        NamesOld.Add(HelperFunctions.GetSpNameFromChannelName(oldchannelname, "SpSuffix_MailsFileAttachmentContent"));
                        NamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newchannelname, "SpSuffix_MailsContent"));
                        NamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newchannelname, "SpSuffix_MailsFileAttachments"));
                        NamesNew.Add(HelperFunctions.GetSpNameFromChannelName(newchannelname, "SpSuffix_MailsFileAttachmentContent"));

                        // For example, channel A is renamed to B while channel B is renamed to A.
                        // A's content property wants B's content name, which still exists, so it
                        // is recorded in swapcandidates instead of being renamed, and B's property
                        // is recorded the same way. SwapNames then handles these after the loop. A
                        // rename to a free name is done at once.
                        for (int i = 0; i < NamesOld.Count; i++)
                        {
                            // Only the positions whose derived name actually changes are touched.
                            if (NamesOld[i] != NamesNew[i])
                            {                               
                                SharedProperty sp = spbag.GetSharedPropertyByInternalName(NamesOld[i]);
                                if (sp != null)
                                {
                                    if (spbag.ExistSharedProperty(NamesNew[i]))
                                    {
                                        // Der neue Name existiert bereits. Die Namen werden spaeter getauscht.
                                        SwapCandidate swapcandidate = SwapCandidate.Create(sp.SPID, sp.Name, NamesNew[i]);
                                        swapcandidates[sp.Name] = swapcandidate;
                                    }
                                    // sp umbenennen
                                    else
                                    {
                                        spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, NamesNew[i]);  
                                    }
                                }
                                else
                                {
                                    // A missing property is only warned about, and nothing is
                                    // renamed or created for it here.
                                    SimpleTrace.Warning("Shared Property not found: " + NamesOld[i]);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This candidate's three properties are deleted later in Trim, once
                    // enumeration of oldList has ended.
                    RemoveCandidates.Add(oldsp);
                }
            }

            // Die gesammelten Namenstausche ausfuehren.
            SharedPropertyCandidateUtils.SwapNames(spbag, swapcandidates);
            // Am Ende muessen die Elemente aus NewList, die noch nicht in OldList vorhanden sind rein.
            enumerator = newList.GetSharedPropertyCandidateListEnumerator();
            // This runs after the swaps, so renamed properties already carry their new names.
            // Candidates that oldList.Contains reports as present are skipped, leaving only
            // unknown channels for NewCandidates.
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)enumerator.Current;
                if (!oldList.Contains(candidate))
                {
                    // Noch nicht vorhanden. Rein in die Liste.
                    NewCandidates.Add(candidate);
                }
            }
        }

    }
}
