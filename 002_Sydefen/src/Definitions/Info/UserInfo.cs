namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// Name and group of the user logged in.
    /// </summary>
    public class UserInfo
    {
        public string Name { get; set; }

        public string GroupName { get; set; }
    }
}
