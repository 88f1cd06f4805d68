namespace Sydefen.Definitions.Voxnet
{
    /// <summary>
    /// The suffixes that end the names of the Voxnet component's shared properties. Each value is
    /// the constant's own name: the trimmers and the handlers of the component also write them as
    /// text ("SpNameSuffixVolumeSet"), and the component reads the resource key
    /// "Voxnet." + suffix for the display name.
    /// </summary>
    public static class VoxnetComponentConstants
    {
        public const string SpNameSuffixRoomAmplifierOnOff = "SpNameSuffixRoomAmplifierOnOff";
        public const string SpNameSuffixSystemOff = "SpNameSuffixSystemOff";
        public const string SpNameSuffixUserOff = "SpNameSuffixUserOff";

        public const string SpNameSuffixVolumeSet = "SpNameSuffixVolumeSet";
        public const string SpNameSuffixVolumeSave = "SpNameSuffixVolumeSave";
        public const string SpNameSuffixVolumeLoad = "SpNameSuffixVolumeLoad";
        public const string SpNameSuffixVolumePlus = "SpNameSuffixVolumePlus";
        public const string SpNameSuffixVolumeMinus = "SpNameSuffixVolumeMinus";

        public const string SpNameSuffixBalanceSet = "SpNameSuffixBalanceSet";
        public const string SpNameSuffixBalanceSave = "SpNameSuffixBalanceSave";
        public const string SpNameSuffixBalanceLoad = "SpNameSuffixBalanceLoad";
        public const string SpNameSuffixBalancePlus = "SpNameSuffixBalancePlus";
        public const string SpNameSuffixBalanceMinus = "SpNameSuffixBalanceMinus";

        public const string SpNameSuffixBassSet = "SpNameSuffixBassSet";
        public const string SpNameSuffixBassSave = "SpNameSuffixBassSave";
        public const string SpNameSuffixBassLoad = "SpNameSuffixBassLoad";
        public const string SpNameSuffixBassPlus = "SpNameSuffixBassPlus";
        public const string SpNameSuffixBassMinus = "SpNameSuffixBassMinus";

        public const string SpNameSuffixTrebleSet = "SpNameSuffixTrebleSet";
        public const string SpNameSuffixTrebleSave = "SpNameSuffixTrebleSave";
        public const string SpNameSuffixTrebleLoad = "SpNameSuffixTrebleLoad";
        public const string SpNameSuffixTreblePlus = "SpNameSuffixTreblePlus";
        public const string SpNameSuffixTrebleMinus = "SpNameSuffixTrebleMinus";

        public const string SpNameSuffixMute = "SpNameSuffixMute";
        public const string SpNameSuffixMuteToggle = "SpNameSuffixMuteToggle";

        public const string SpNameSuffixRevertSource = "SpNameSuffixRevertSource";
        public const string SpNameSuffixRevertSourceIfUserSelected = "SpNameSuffixRevertSourceIfUserSelected";
        public const string SpNameSuffixRevertSourceIsSourceSelected = "SpNameSuffixRevertSourceIsSourceSelected";
        public const string SpNameSuffixSelectByText = "SpNameSuffixSelectByText";
        public const string SpNameSuffixRevertByText = "SpNameSuffixRevertByText";
        public const string SpNameSuffixReferRoomByText = "SpNameSuffixReferRoomByText";
        public const string SpNameSuffixReferUserByText = "SpNameSuffixReferUserByText";

        public const string SpNameSuffixSelect = "SpNameSuffixSelect";
        public const string SpNameSuffixReferToRoom = "SpNameSuffixReferToRoom";
        public const string SpNameSuffixReferToUser = "SpNameSuffixReferToUser";

        public const string SpNameSuffixLocalSourceAnalog = "SpNameSuffixLocalSourceAnalog";
        public const string SpNameSuffixLocalSourceCoaxial = "SpNameSuffixLocalSourceCoaxial";
        public const string SpNameSuffixLocalSourceOptical = "SpNameSuffixLocalSourceOptical";

        public const string SpNameSuffixPlayControlPlay = "SpNameSuffixPlayControlPlay";
        public const string SpNameSuffixPlayControlNext = "SpNameSuffixPlayControlNext";
        public const string SpNameSuffixPlayControlPrevious = "SpNameSuffixPlayControlPrevious";

        public const string SpNameSuffixPlaySourceFavorite = "SpNameSuffixPlaySourceFavorite";
        public const string SpNameSuffixPlaySourceInternetRadio = "SpNameSuffixPlaySourceInternetRadio";
        public const string SpNameSuffixPlaySourceMusicServer = "SpNameSuffixPlaySourceMusicServer";
        public const string SpNameSuffixPlaySourceRevoxRadio = "SpNameSuffixPlaySourceRevoxRadio";
    }
}
