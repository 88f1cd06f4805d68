/*
 * Keeps a bag of shared properties in step with a fresh list of HEOS player candidates, using the
 * old list as the record of what is currently published. Trim first deletes the 26 points of each
 * candidate returned by SharedPropertyCandidateUtils.GetRemovedCandidates, from the network and
 * from the bag, and drops that candidate from the old list.
 * CompareListsAndUpdateEqualSharedProperties then copies data from matching new candidates onto
 * old ones, renames the points of players whose name changed, and collects the new candidates the
 * old list does not contain. Trim then registers 26 points for each collected candidate and adds
 * it to the old list, so the next call starts from the updated state. Every point name comes from
 * a player name plus a fixed suffix through HelperFunctions.GetSpNameFromPlayerName, and the same
 * 26 suffixes are used in the remove, add and rename steps.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DenonHeos;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Components.DenonHeos
{
  /// <summary>
  /// Holds no state of its own. All work goes through the static Trim, and the lists and the bag
  /// passed in carry the state from one call to the next.
  /// </summary>
  public class DenonHeosPlayersSharedPropertyCandidateListTrimmer
  {
    /// <summary>
    /// Trim die Liste-Candidates auf Systemweite-Liste.
    /// Und holt eigene evt wet alte Werte
    /// </summary>
    /// <param name="delcompid">Methode ComponentID</param>
    /// <param name="spbag">SP-Bag</param>
    /// <param name="volumeReceiveHandler">Methode Volume</param>
    /// <param name="volumeUpDownReceiveHandler">Methode Volume Up/Down</param>
    /// <param name="volumeMuteReceiveHandler">Methode Volume Mute</param>
    /// <param name="volumeMuteToggleReceiveHandler">Methode Voluem Mute Toggle</param>
    /// <param name="playModeReceiveHandler">Methode Play Mode</param>
    /// <param name="playStateReceiveHandler">Methode Play State</param>
    /// <param name="playNextReceiveHandler">Methode Play Next</param>
    /// <param name="playPreviousReceiveHandler">Methode Play Previous</param>
    /// <param name="newList">Liste all neuen Kanäle</param>
    /// <param name="oldList">Liste aller alten Kanäle, welche auch als Ausgabe dient</param>
    /// <param name="cfac">componentcommunicationsfaçade</param>
    public static void Trim(
      Sydefen.Component.Definitions.Communication.GetComponentIDDelegate delcompid,
      Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag,
      Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate volumeReceiveHandler,
      Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate volumeUpDownReceiveHandler,
      Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate volumeMuteReceiveHandler,
      Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate volumeMuteToggleReceiveHandler,
      Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate playModeReceiveHandler,
      Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate playStateReceiveHandler,
      Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate playNextReceiveHandler,
      Sydefen.Component.Definitions.Communication.SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate playPreviousReceiveHandler,
      ISharedPropertyCandidateList newList,
      ISharedPropertyCandidateList oldList,
      IComponentCommunicationFacade cfac)
    {
      // Filled by CompareListsAndUpdateEqualSharedProperties with the candidates the old list
      // lacks. Trim creates their points in the second loop below.
      List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
      // Holds the candidates whose points are deleted in the loop below. It is also passed to the
      // comparison method, which appends old candidates that have no match.
      List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();

      // Channels gone from the new list lose their points first, before a kept channel can take over their names.
      RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

      //*** Entferne alle übriggebliebenen alten Candidaten
      foreach (ISharedPropertyCandidate candidate in RemoveCandidates)
      {
        // The cast throws InvalidCastException for any candidate that is not a DenonHeosPlayer.
        // The player's Name is the base for every point name deleted below.
        DenonHeosPlayer sonosplayer = (DenonHeosPlayer)candidate;

        // Each call derives one point name from the player's current name. The suffix must match
        // the one used when the point was added, or the lookup in RemoveSp finds nothing and only
        // writes a trace entry. Failures are caught inside RemoveSp, so the remaining deletions
        // for this channel and for later channels still run.
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "PlayerVolume"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerVolumeUp"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerVolumeDown"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerVolumeMute"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerVolumeMuteToggle"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayModeShuffle"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayModeRepeatOne"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayModeRepeatAll"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayModeRepeatOff"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "PlayerPlayStatePause"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "PlayerPlayStatePlay"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "PlayerPlayStateStop"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayNext"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayPrevious"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingAlbum"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingAlbumId"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingArtist"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingImageUrl"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingMediaId"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingQueueId"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingSong"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingSourceId"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingStation"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingType"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingProgress"));
        RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingProgressTotal"));

        // Dropping the candidate here keeps it out of the old-list pass in
        // CompareListsAndUpdateEqualSharedProperties, so its deleted points are not looked up
        // again for renaming.
        oldList.RemoveCandidate(candidate);
      }

      // Runs after the removals, so renamed points cannot collide with the points of removed channels.
      CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

      //*** Neue Candidaten hinzufügen
      foreach (ISharedPropertyCandidate candidate in NewCandidates)
      {
        // Only candidates collected as missing from the old list reach this loop. Once added to
        // the old list at the end, a player is not collected again on later calls while it stays
        // there.
        DenonHeosPlayer sonosplayer = (DenonHeosPlayer)candidate;

        // Volume is published as a Byte and accepts Byte input through volumeReceiveHandler. The
        // remaining arguments, null and two false flags, are the same for every point added here.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "PlayerVolume"),
                             typeof(Byte),
                             new Type[] { typeof(Byte) },
                             volumeReceiveHandler,
                             null,
                             false,
                             false
                             );

        // Pause, play and stop are three separate Boolean points that share
        // playStateReceiveHandler, so that one handler is called for input on any of them.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "PlayerPlayStatePause"),
                             typeof(Boolean),
                             new Type[] { typeof(Boolean) },
                             playStateReceiveHandler,
                             null,
                             false,
                             false
                             );

        // Same shape as the pause point; only the suffix differs.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "PlayerPlayStatePlay"),
                             typeof(Boolean),
                             new Type[] { typeof(Boolean) },
                             playStateReceiveHandler,
                             null,
                             false,
                             false
                             );

        // Same shape as the pause point; only the suffix differs.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "PlayerPlayStateStop"),
                             typeof(Boolean),
                             new Type[] { typeof(Boolean) },
                             playStateReceiveHandler,
                             null,
                             false,
                             false
                             );


        // Volume up and down pass null as the third argument, where the state points pass a value
        // type. They take Boolean input and share volumeUpDownReceiveHandler.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerVolumeUp"),
                             null,
                             new Type[] { typeof(Boolean) },
                             volumeUpDownReceiveHandler,
                             null,
                             false
                             , false
                             );

        // Same shape as volume up, sharing its handler; only the suffix differs.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerVolumeDown"),
                             null,
                             new Type[] { typeof(Boolean) },
                             volumeUpDownReceiveHandler,
                             null,
                             false
                             , false
                             );

        // Mute is a Boolean point with a value type of its own. The toggle below passes null
        // instead, like the up, down, next and previous points.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerVolumeMute"),
                             typeof(Boolean),
                             new Type[] { typeof(Boolean) },
                             volumeMuteReceiveHandler,
                             null,
                             false
                             , false
                             );

        // The toggle has its own handler, separate from the mute handler, though both take Boolean
        // input.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerVolumeMuteToggle"),
                             null,
                             new Type[] { typeof(Boolean) },
                             volumeMuteToggleReceiveHandler,
                             null,
                             false
                             , false
                             );

        // The four play-mode points (shuffle and three repeat settings) all route input to
        // playModeReceiveHandler.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayModeShuffle"),
                             typeof(Boolean),
                             new Type[] { typeof(Boolean) },
                             playModeReceiveHandler,
                             null,
                             false
                             , false
                             );

        // Same shape as shuffle and the same handler; only the suffix differs.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayModeRepeatOff"),
                             typeof(Boolean),
                             new Type[] { typeof(Boolean) },
                             playModeReceiveHandler,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayModeRepeatAll"),
                             typeof(Boolean),
                             new Type[] { typeof(Boolean) },
                             playModeReceiveHandler,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayModeRepeatOne"),
                             typeof(Boolean),
                             new Type[] { typeof(Boolean) },
                             playModeReceiveHandler,
                             null,
                             false
                             , false
                             );


        // Next and previous pass null as the third argument like the volume steps, but each has
        // its own handler.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayNext"),
                             null,
                             new Type[] { typeof(Boolean) },
                             playNextReceiveHandler,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerPlayPrevious"),
                             null,
                             new Type[] { typeof(Boolean) },
                             playPreviousReceiveHandler,
                             null,
                             false
                             , false
                             );

        // Now Playing

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingAlbum"),
                             typeof(String),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        // The now-playing points pass no input types and no handler, so no incoming value is
        // routed for them. The text fields use String, and the id and progress fields use Int32.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingAlbumId"),
                             typeof(Int32),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingArtist"),
                             typeof(String),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingImageUrl"),
                             typeof(String),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingMediaId"),
                             typeof(Int32),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingQueueId"),
                             typeof(Int32),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingSong"),
                             typeof(String),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingSourceId"),
                             typeof(Int32),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingStation"),
                             typeof(String),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingType"),
                             typeof(String),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        // Progress and its total are separate Int32 points with no handler, like the other
        // now-playing fields.
        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingProgress"),
                             typeof(Int32),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        spbag.AddSharedProperty(delcompid,
                             HelperFunctions.GetSpNameFromPlayerName(sonosplayer.Name, "SpSuffix_PlayerNowPlayingProgressTotal"),
                             typeof(Int32),
                             null,
                             null,
                             null,
                             false
                             , false
                             );

        // If any AddSharedProperty call above throws, the loop stops before this line and the
        // candidate is not added to the old list.
        oldList.AddCandidate(candidate);
      }
		}

    /// <summary>
    /// Deletes one point, looked up by internal name, first from the network and then from the bag.
    /// A missing point or any exception is only traced, so the caller never sees a failure from
    /// this method.
    /// </summary>
    private static void RemoveSp(ISharedPropertyCandidate candidate, Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag, Sydefen.Component.Definitions.Communication.IComponentCommunicationFacade cfac, string spName)
    {
      try
      {
        var sp = spbag.GetSharedPropertyByInternalName(spName);
        // A null lookup result means the bag has no point under this derived name.
        if (sp != null)
        {
          // The network deletion runs while the point is still in the bag. If it throws, the catch
          // skips RemoveSharedProperty and the point stays in the bag.
          cfac.DeleteSPFromNet(sp);
          spbag.RemoveSharedProperty(sp);
        }
        else
        {
          // A missing point is logged with the channel name and is not an error for the caller.
          // This happens, for example, when a point with that name was never created.
          SimpleTrace.Error("Denon HEOS Player Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
        }
      }
      catch (Exception e)
      {
        // Catching Exception here keeps one failed point from stopping the remaining deletions in
        // Trim's removal loop.
        SimpleTrace.Error("Denon HEOS Player Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
      }
    }
    #region private methoden

    /// <summary>
    /// Walks the old list to merge and rename matching players and to append unmatched ones to
    /// RemoveCandidates. It then walks the new list to append unseen players to NewCandidates. Both
    /// output lists are filled in place and belong to Trim.
    /// </summary>
    private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag)
    {
      // Maps an old point name to a SwapCandidate for each rename whose target name is already
      // taken. The whole map goes to SwapNames after every old candidate has been processed.
      Hashtable swapNamesHash = new Hashtable();

      //*** Prüfen welche alten Kandidaten in neuer Liste enthalten sind. Wenn ja Inhalt in alte Liste nachpflegen. Wenn nein wird auf die Remove Liste aufgenommen
      IEnumerator oldListenumerator = oldList.GetSharedPropertyCandidateListEnumerator();

      // Uses the old list's own enumerator. The loop body changes candidate data and point names,
      // not the old list itself.
      while (oldListenumerator.MoveNext())
      {
        ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)oldListenumerator.Current;
        // GetCandidate looks up the new-list entry matching this old one. Null means the new list
        // has no such player.
        ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);

        // A match keeps the old candidate and its points. Renames happen only if the name changed.
        if (newCandidate != null)
        {
          DenonHeosPlayer oldplayer = (DenonHeosPlayer)oldCandidate;
          DenonHeosPlayer newplayer = (DenonHeosPlayer)newCandidate;

          // Both names are read before CopyFrom, so the name the points were created under is kept
          // even when the copy replaces it.
          string oldname = oldCandidate.GetName();
          string newname = newCandidate.GetName();

          // The old candidate object stays in oldList and takes the new candidate's data, rather
          // than being replaced by the new object.
          oldCandidate.CopyFrom(newCandidate);

          // With equal names every derived point name stays the same, so nothing is renamed.
          if (oldname != newname)
          {
            // Sofern schon vorhanden ist "prüfen" auch neu zu benennen

            // Erstelle Alte Namenliste
            StringList oldspnames = new StringList();
            // The old and new name lists must hold the suffixes in the same order, because the
            // loop below pairs them by index.
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "PlayerVolume"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "PlayerPlayStatePause"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "PlayerPlayStatePlay"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "PlayerPlayStateStop"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerPlayNext"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerPlayPrevious"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerVolumeUp"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerVolumeDown"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerVolumeMute"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerVolumeMuteToggle"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerPlayModeShuffle"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerPlayModeRepeatAll"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerPlayModeRepeatOff"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerPlayModeRepeatOne"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingAlbum"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingAlbumId"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingArtist"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingImageUrl"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingMediaId"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingQueueId"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingSong"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingSourceId"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingStation"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingType"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingProgress"));
            oldspnames.Add(HelperFunctions.GetSpNameFromPlayerName(oldname, "SpSuffix_PlayerNowPlayingProgressTotal"));

            // Erstelle Neue Namenliste
            StringList newspnames = new StringList();
            // Same suffix order as the old list above. Adding a point means adding its suffix
            // here, in the old list, and in the add and remove steps of Trim.
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "PlayerVolume"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "PlayerPlayStatePause"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "PlayerPlayStatePlay"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "PlayerPlayStateStop"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerPlayNext"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerPlayPrevious"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerVolumeUp"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerVolumeDown"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerVolumeMute"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerVolumeMuteToggle"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerPlayModeShuffle"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerPlayModeRepeatAll"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerPlayModeRepeatOff"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerPlayModeRepeatOne"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingAlbum"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingAlbumId"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingArtist"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingImageUrl"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingMediaId"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingQueueId"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingSong"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingSourceId"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingStation"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingType"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingProgress"));
            newspnames.Add(HelperFunctions.GetSpNameFromPlayerName(newname, "SpSuffix_PlayerNowPlayingProgressTotal"));

            // Example: a player renamed from Kitchen to Bath yields 26 index pairs, and each point
            // derived from Kitchen is moved to the matching name derived from Bath.
            for (int i = 0; i < oldspnames.Count; ++i)
            {
              // Pairs whose derived names are equal are skipped, since there is nothing to rename.
              if (oldspnames[i] != newspnames[i])
              {
                // The point is found under its old name, so a point already renamed or deleted is
                // not found here.
                var sp = spbag.GetSharedPropertyByInternalName(oldspnames[i]);
                if (sp != null)
                {
                  // A direct rename is done only when the target name is free. Example: if players
                  // Kitchen and Bath exchange names, each target is still held by the other
                  // player's point when checked, so both renames are deferred to the hash.
                  if (spbag.ExistSharedProperty(newspnames[i]))
                  {
                    // The swap records the point's SPID, its current name and the wanted name, so
                    // the rename can be carried out later without another lookup by name.
                    SwapCandidate swap = SwapCandidate.Create(sp.SPID, sp.Name, newspnames[i]);
                    // Keyed by the old point name. The Hashtable indexer replaces an earlier entry
                    // with the same key instead of throwing.
                    swapNamesHash[sp.Name] = swap;
                  }
                  else
                  {
                    // Renames the point in place by its SPID, so the point itself is kept.
                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newspnames[i]);
                  }
                }
                else
                {
                  // A missing old point is only logged and its rename skipped, so the remaining
                  // pairs still run.
                  SimpleTrace.Warning("Shared Property not found: " + oldspnames[i]);
                }
              }
            }
          }
        }
        else
        {
          // With no match in the new list, the old candidate is appended to the list passed in by
          // Trim.
          RemoveCandidates.Add(oldCandidate);
        }
      }
      
      // Konnte kein Candidate tauschen, alle Anzeigen erstmal löschen, Kontrolle muss sich um neu Allociren der Anzeigen sorgen
      SharedPropertyCandidateUtils.SwapNames(spbag, swapNamesHash);

      //*** Prüfen welche neuen Candidaten nicht in der alten enthalten sind, comparerCandidate Liste
      IEnumerator newListenumerator = newList.GetSharedPropertyCandidateListEnumerator();
      // This pass runs after the old-list pass, so every rename is already done or queued before
      // new candidates are collected.
      while (newListenumerator.MoveNext())
      {
        // The cast throws InvalidCastException if the enumerator yields anything that is not an
        // ISharedPropertyCandidate.
        ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)newListenumerator.Current;

        // Candidates the old list does not contain are treated as new; Trim creates all 26 of
        // their points and then adds them to the old list.
        if (!oldList.Contains(newCandidate))
        {
          NewCandidates.Add(newCandidate);
        }
      }
    }
    
    #endregion

  }
}
