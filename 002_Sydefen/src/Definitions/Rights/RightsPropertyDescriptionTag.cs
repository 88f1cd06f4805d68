using Sydefen.Definitions.Info;

namespace Sydefen.Definitions.Rights
{
    /// <summary>
    /// What the rights property of a component hands its editor (as the Tag of the registered EditorData): which
    /// activation flags the property offers and the user manager whose users and groups can be chosen.
    /// </summary>
    public class RightsPropertyDescriptionTag
    {
        public byte? ActivationFlags { get; set; }

        public UserManagerInfo UserManagerInf { get; set; }
    }
}
