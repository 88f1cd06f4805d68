namespace Sydefen.ComponentModel.License
{
    /// <summary>
    /// The state of a project's licence.
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// The project has no valid licence.
        /// </summary>
        LicenseNOTOK = 0
    }
}
