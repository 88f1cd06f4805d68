namespace Sydefen.Definitions.Calendar
{
    /// <summary>
    /// Names of the shared properties that show an output's current and next appointment:
    /// "folder#output field", the folder and field being resource keys (as the ESPA channels'
    /// names are built: folder, name and key joined by "#").
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetAppointmentInfoSpName(string outputName, string folder, string field)
        {
            return folder + "#" + outputName + field;
        }
    }
}
