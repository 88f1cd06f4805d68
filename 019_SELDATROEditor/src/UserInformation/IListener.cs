namespace SELDATRO.Editor.UserInformation
{
    /// <summary>
    /// Interface for a user information listener
    /// </summary>
    public interface IListener
    {
        /// <summary>
        /// Called on new information from editor.
        /// </summary>
        void OnNewInformation(string info);
    }
}
