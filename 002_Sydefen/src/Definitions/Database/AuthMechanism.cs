namespace Sydefen.Definitions.Database
{
    /// <summary>
    /// How the database client authenticates (setting DBSettings/MongoClient/...).
    /// </summary>
    public enum AuthMechanism
    {
        NONE
    }
}
