/*
 * Keeps a bag of per-scanner shared properties in step with a new list of scanner candidates, and
 * updates the old candidate list in place to match it. Trim first takes the candidates reported as
 * removed, deletes each one's points from the network and the bag, and drops it from oldList. A
 * comparison pass then copies new data onto each matching old candidate and renames the points of
 * candidates whose name changed; name clashes are collected and exchanged in one SwapNames call.
 * That pass also collects the candidates found only in newList, and Trim creates 28 points for
 * each of them and adds them to oldList. Every point name comes from
 * HelperFunctions.GetScannerSpNameFromChannelName with a scanner's name, address and one of the
 * same 28 suffixes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Communication;
using Sydefen.Definitions.SeriesMeasuring;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.EVIS;


namespace Sydefen.ComponentProvider.Components.EVIS

{
    /// <summary>
    /// Has no fields and only static methods, so every piece of state (bag, facade, lists,
    /// handlers) is passed in on each call, and nothing is kept from one Trim to the next.
    /// </summary>
    public class EvisScannerSharedPropertyCandidateListTrimmer
    {



        /// <summary>
        /// Gleicht die alte Scanner-Kandidatenliste mit der neuen ab und legt die Shared Properties
        /// neuer Scanner an bzw. entfernt die Shared Properties nicht mehr vorhandener Scanner.
        /// </summary>
        /// <param name="delcompid"></param>
        /// <param name="spbag"></param>
        /// <param name="exportAllReciveHandler"></param>
        /// <param name="exportAllForCardUniqueIdReciveHandler"></param>
        /// <param name="exportAllForCardUserIdReciveHandler"></param>
        /// <param name="exportAllForInternalUserIdReciveHandler"></param>
        /// <param name="newList"></param>
        /// <param name="oldList"></param>
        /// <param name="cfac"></param>
        public static void Trim(Sydefen.Component.Definitions.Communication.GetComponentIDDelegate delcompid, 
            ISharedPropertyBag                                                                      spbag, 
            Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllReciveHandler, 
            Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllForCardUniqueIdReciveHandler, 
            Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllForCardUserIdReciveHandler, 
            Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate exportAllForInternalUserIdReciveHandler, 
            Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList newList, 
            Sydefen.Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList oldList, 
            IComponentCommunicationFacade                                            cfac)   //Für DeleteSP
        {

            // RemoveCandidates is filled before the removals, NewCandidates by
            // CompareListsAndUpdateEqualSharedProperties. Candidates that exist in both lists
            // appear in neither.
            var NewCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();
            var RemoveCandidates = new System.Collections.Generic.List<ISharedPropertyCandidate>();

            // Scanners gone from the new list lose their points first, before a kept scanner can take over their names.
            RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));



            // Runs before the comparison pass, while oldList still holds the removed candidates.
            // Each point name is rebuilt from the candidate's current Name and Address, so it only
            // matches a point that was created or renamed with that same name and address. Every
            // candidate here must be an EVISScanner; any other type makes the cast throw
            // InvalidCastException and ends Trim with the bag partly changed.
            foreach (ISharedPropertyCandidate item in RemoveCandidates)
            {
                var lchc = (EVISScanner)item;


                //Ausgehende SP löschen
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderSynced"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderFwVersion"));


                //Eingehende SP löschen
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusButtonPressed"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusCashDataAvailable"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusDataCarrierAvalable"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusDataCarrierMoveOk"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusDataCarrierStuck"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusEvisPassive"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusSpecificApplicationAvailable"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusTimeAccessDataAvailable"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusInfo"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusInfoText"));

                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetected"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedTrigger"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedCardUniqueId"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedCardUserId"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedInternalUserId"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedInternalUserName"));

                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetected"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedTrigger"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedCardUniqueId"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedCardUserId"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedInternalUserId"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedInternalUserName"));

                // These four are the export points that were created with receive handlers. Their
                // order here differs from the add loop, which does no harm because each removal is
                // independent.
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderExportAllAccessData"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderExportAccessDataForInternalUserId"));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderExportAccessDataForCardUserId" ));
                RemoveSp(item, spbag, cfac, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderExportAccessDataForCardUniqueId"));


                //Aus der Candidatenliste entfernen
                oldList.RemoveCandidate(item);
            }

            // Vergleicht beide Candidaten Listen und bearbeitet die alten, sodass die in das Ergebnis sollenden geschrieben wird.
            // Runs after the removals, so renamed points cannot collide with the points of removed scanners.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);



            // NewCandidates holds only what the comparison pass found in newList but not in
            // oldList. Because each one is added to oldList at the end of its iteration, a repeat
            // Trim with the same newList finds it in oldList and does not create its points a
            // second time.
            foreach (ISharedPropertyCandidate item in NewCandidates)
            {
                // The name and address of the new scanner feed every point name below, so they
                // must equal what a later rename or removal will rebuild.
                var lchc = (EVISScanner)item;

                //Ausgehende SP hinzufügen
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderSynced"),                typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderFwVersion"),              typeof(string),      null, null, null, false, false);

                //Eingehende SP hinzufügen
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusButtonPressed"),    typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusCashDataAvailable"), typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusDataCarrierAvalable"),  typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusDataCarrierMoveOk"),typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusDataCarrierStuck"),  typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusEvisPassive"),    typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusSpecificApplicationAvailable"),    typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusTimeAccessDataAvailable"), typeof(bool),        null, null, null, false, false);
                // StatusInfo is the only byte point; StatusInfoText next to it carries the text as
                // a string.
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusInfo"),         typeof(byte),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderStatusInfoText"),     typeof(string),      null, null, null, false, false);

                // The invalid-card group and the valid-card group use the same layout: a bool
                // flag, a bool trigger, the card unique id as string, the card user id as int, and
                // the internal user name (string) and id (int).
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetected"),             typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedTrigger"),     typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedCardUniqueId"), typeof(string),      null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedCardUserId" ), typeof(int),         null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedInternalUserName"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderInvalidCardDetectedInternalUserId"), typeof(int), null, null, null, false, false);

                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetected"),           typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedTrigger"),    typeof(bool),        null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedCardUniqueId"), typeof(string),      null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedCardUserId"), typeof(int),         null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedInternalUserName"), typeof(string), null, null, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderValidCardDetectedInternalUserId"), typeof(int), null, null, null, false, false);

                // The four export points reverse the pattern: the value type is null, and a
                // parameter type array and a receive handler are given instead.
                // ExportAllAccessData takes one object, ForCardUniqueId one string, ForCardUserId
                // and ForInternalUserId a string and an int. The same four delegate instances from
                // Trim's parameters are registered for every new scanner.
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderExportAllAccessData"), null, new System.Type[] { typeof(object) }, exportAllReciveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderExportAccessDataForCardUniqueId"), null, new System.Type[] { typeof(string) }, exportAllForCardUniqueIdReciveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderExportAccessDataForCardUserId"), null, new System.Type[] { typeof(string), typeof(int) }, exportAllForCardUserIdReciveHandler, null, false, false);
                spbag.AddSharedProperty(delcompid, Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(lchc.Name, lchc.Address, "SpSuffixReaderExportAccessDataForInternalUserId"), null, new System.Type[] { typeof(string), typeof(int) }, exportAllForInternalUserIdReciveHandler, null, false, false);

                //Candidaten in die Liste aufnehmen
                oldList.AddCandidate(item);
            }
        }  //--------------- Ende: Funktion ---------------------------------      



        /// <summary>
        /// Löscht eine Shared Property im Netz und entfernt sie aus dem Bag.
        /// </summary>
        /// <param name="candidate"></param>
        /// <param name="spbag"></param>
        /// <param name="cfac"></param>
        /// <param name="spName"></param>
        private static void RemoveSp(ISharedPropertyCandidate             candidate,
                                    ISharedPropertyBag                    spbag,
                                    IComponentCommunicationFacade         cfac,
                                    string                                spName)
        {
            // The try covers the lookup, the network delete and the bag removal. Any exception is
            // written to the trace with the candidate name and point name and is then swallowed,
            // so the caller keeps going with its next point.
            try
            {
                // The name searched for is the internal name from GetScannerSpNameFromChannelName,
                // the same one used when the point was added or renamed.
                SharedProperty sp1 = spbag.GetSharedPropertyByInternalName(spName);
                if (sp1 != null)
                {
                    // The network delete runs before the bag removal. If DeleteSPFromNet throws,
                    // RemoveSharedProperty is skipped and the point stays in the bag; only the
                    // trace records it.
                    cfac.DeleteSPFromNet(sp1);
                    spbag.RemoveSharedProperty(sp1);

                }
                else
                {
                    // A point missing from the bag is logged as an error but not raised. Removing
                    // a scanner that has none of its points in the bag therefore yields 28 such
                    // trace lines and no exception.
                    SimpleTrace.Error( "EVIS Scanner Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.Error("EVIS Scanner Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
            }
        }  //--------------- Ende: Funktion ---------------------------------     



        /// <summary>
        /// Vergleicht alte und neue Kandidatenliste, benennt die Shared Properties umbenannter Scanner um
        /// und sammelt neue sowie zu entfernende Kandidaten.
        /// </summary>
        /// <param name="newList"></param>
        /// <param name="oldList"></param>
        /// <param name="NewCandidates"></param>
        /// <param name="RemoveCandidates"></param>
        /// <param name="spbag"></param>
        /// <param name="cfac"></param>
        /// <param name="delcompid"></param>
        private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, 
                                                                       ISharedPropertyCandidateList oldList,
                                                                       System.Collections.Generic.List<ISharedPropertyCandidate> NewCandidates, 
                                                                       System.Collections.Generic.List<ISharedPropertyCandidate> RemoveCandidates, 
                                                                       ISharedPropertyBag spbag, 
                                                                       IComponentCommunicationFacade cfac, GetComponentIDDelegate delcompid)
        { 
            // Collects the renames whose target name is already taken in the bag. The key is the
            // point's current name and the value a SwapCandidate with its SPID, old name and new
            // name. The indexer assignment replaces an earlier entry with the same key instead of
            // throwing as Add would.
            Hashtable map = new Hashtable();
            // This loop reads oldList and never changes it, so the enumerator stays valid.
            // Candidates that have disappeared were already removed from oldList by Trim.
            IEnumerator enumerator = oldList.GetSharedPropertyCandidateListEnumerator();
            // This loop reads oldList only and never adds or removes candidates, so the enumerator
            // is not invalidated. CopyFrom only changes the candidates' own data.
            while (enumerator.MoveNext())
            {
                ISharedPropertyCandidate crtOld1 = (ISharedPropertyCandidate)enumerator.Current;
                // GetCandidate looks up newList with the old candidate. A null result sends the
                // old candidate to RemoveCandidates in the else branch; otherwise the two are
                // treated as the same scanner.
                ISharedPropertyCandidate crtNew1 = newList.GetCandidate(crtOld1);
                if (crtNew1 != null) //Candidat existiert noch
                {




                    // ----------------------- These variables cannot be extracted as the old object is changed in the next statement via crtOld1.CopyFrom(crtNew1);
                    string nameOld = crtOld1.GetName();
                    string nameNew = crtNew1.GetName();
                    // Both candidates are cast to EVISScanner to read Address, so the matched new
                    // candidate must be an EVISScanner as well, or this line throws
                    // InvalidCastException.
                    int    CanOld  = ((EVISScanner)crtOld1).Address;
                    int    CanNew  = ((EVISScanner)crtNew1).Address;
                    // ------------------------




                    crtOld1.CopyFrom(crtNew1);
                    // Only a change of name enters the rename block. If the name stays the same
                    // and only Address differs, nothing is renamed, even though the address is an
                    // input to every point name.
                    if (nameOld != nameNew)
                    {
                        // save old spNames, these are only valid if
                        // names have changed
                        StringList spNamesOld = new StringList();
                        // Both lists are filled with the same suffixes in the same order, and the
                        // loop below pairs them by index. A suffix added to one list must go to
                        // the same position in the other, or old points would be renamed to
                        // another suffix's name.
                        StringList spNamesNew = new StringList();



                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderSynced"));  
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderFwVersion"));    
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusButtonPressed"));             
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusCashDataAvailable"));           
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusDataCarrierAvalable"));         
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusDataCarrierMoveOk"));           
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusDataCarrierStuck"));         
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusEvisPassive"));               
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusSpecificApplicationAvailable"));
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusTimeAccessDataAvailable"));     
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusInfo"));                     
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderStatusInfoText"));               
                       
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderInvalidCardDetected"));     
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderInvalidCardDetectedTrigger"));      
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderInvalidCardDetectedCardUniqueId"));
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderInvalidCardDetectedCardUserId"));  
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderInvalidCardDetectedInternalUserName"));
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderInvalidCardDetectedInternalUserId"));
                        
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderValidCardDetected"));          
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderValidCardDetectedTrigger"));   
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderValidCardDetectedCardUniqueId"));
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderValidCardDetectedCardUserId"));  
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderValidCardDetectedInternalUserName"));
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderValidCardDetectedInternalUserId"));

                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderExportAllAccessData"));
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderExportAccessDataForCardUniqueId"));
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderExportAccessDataForCardUserId"));
                        spNamesOld.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameOld, CanOld, "SpSuffixReaderExportAccessDataForInternalUserId"));


                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderSynced"));        
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderFwVersion"));                  
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusButtonPressed"));                
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusCashDataAvailable"));          
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusDataCarrierAvalable"));     
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusDataCarrierMoveOk"));           
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusDataCarrierStuck"));         
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusEvisPassive"));               
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusSpecificApplicationAvailable"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusTimeAccessDataAvailable"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusInfo"));                      
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderStatusInfoText"));   
                        
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderInvalidCardDetected"));     
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderInvalidCardDetectedTrigger"));      
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderInvalidCardDetectedCardUniqueId"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderInvalidCardDetectedCardUserId"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderInvalidCardDetectedInternalUserName"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderInvalidCardDetectedInternalUserId"));

                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderValidCardDetected"));          
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderValidCardDetectedTrigger"));   
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderValidCardDetectedCardUniqueId"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderValidCardDetectedCardUserId"));  
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderValidCardDetectedInternalUserName"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderValidCardDetectedInternalUserId"));
                        
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderExportAllAccessData"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderExportAccessDataForCardUniqueId"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderExportAccessDataForCardUserId"));
                        spNamesNew.Add(Sydefen.Definitions.EVIS.HelperFunctions.GetScannerSpNameFromChannelName(nameNew, CanNew, "SpSuffixReaderExportAccessDataForInternalUserId"));




                        // The loop runs over spNamesOld.Count, which equals the count of
                        // spNamesNew only while both lists receive the same 28 entries. A pair
                        // that yields the same name on both sides is skipped and its point is left
                        // alone.
                        for (int ii = 0; ii < spNamesOld.Count; ii++)
                        {
                            if (spNamesOld[ii] != spNamesNew[ii])
                            {
                                // The old point is found by its current internal name. This must
                                // run before any rename of it, because once renamed the point is
                                // only reachable under the new name.
                                SharedProperty sp1 = spbag.GetSharedPropertyByInternalName(spNamesOld[ii]);
                                if (sp1 != null)
                                {
                                    // If no point holds the target name, ChangeSharedPropertyName
                                    // renames at once, and later iterations already see that name
                                    // as taken. If a point does hold it, for instance one of
                                    // another kept scanner that has not been renamed yet, the pair
                                    // goes into map and is resolved together with the other such
                                    // pairs after the loop.
                                    if (spbag.ExistSharedProperty(spNamesNew[ii]))
                                    {
                                        // Replace this SP
                                        // Wir tauschen SP, wenn es diesen schon gibt, wer weiß wer sich alles darauf eingeschossen hat
                                        // Rename schaltet nur dann um, wenn ein Name noch nicht existiert.
                                        SwapCandidate sc = SwapCandidate.Create(sp1.SPID, sp1.Name, spNamesNew[ii]);
                                        // Keyed by the point's current name. If the same old name
                                        // comes up again in this call, the later SwapCandidate
                                        // replaces the earlier one.
                                        map[sp1.Name] = sc;
                                    }
                                    else
                                    {
                                        // Replace this name
                                        spbag.ChangeSharedPropertyName(sp1.SPID, sp1.Name, spNamesNew[ii]);
                                    }
                                }
                                else
                                {
                                    // A missing old point only produces a warning. For that suffix
                                    // nothing is renamed and nothing is created, because this
                                    // candidate is not in NewCandidates.
                                    SimpleTrace.Warning("Shared Property not found: " + spNamesOld[ii]);
                                }
                            }
                        }



                    }



                }
                else
                {
                    // Candidat ist nicht mehr in der neuen Liste vorhanden
                    RemoveCandidates.Add(crtOld1);
                }
            }

            // Runs once, after every candidate has been compared, so all direct renames are
            // already done and SwapNames gets the full set of clashing pairs at once. If no target
            // name was taken, the map is empty.
            SharedPropertyCandidateUtils.SwapNames(spbag, map);

            // Second pass over newList. By now oldList holds only kept candidates, with their data
            // copied from newList, so whatever oldList.Contains does not find is treated as a new
            // scanner.
            IEnumerator enumeratorNew = newList.GetSharedPropertyCandidateListEnumerator();
            while (enumeratorNew.MoveNext())
            {
                ISharedPropertyCandidate item = (ISharedPropertyCandidate)enumeratorNew.Current;
                // The Contains check uses oldList's own matching, not GetCandidate on newList. A
                // candidate counts as new only when oldList reports it absent; that candidate then
                // gets all 28 points from Trim.
                if (!oldList.Contains(item))
                {
                    // new candidate
                    NewCandidates.Add(item);
                }
            }
        }  //--------------- Ende: Funktion ---------------------------------     



    }  //--------------- Ende: Klasse ---------------------------------     
}
