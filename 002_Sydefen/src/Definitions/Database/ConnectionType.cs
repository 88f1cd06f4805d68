namespace Sydefen.Definitions.Database
{
    /// <summary>
    /// How the database client connects to its server (setting DBSettings/MongoClient/contype).
    /// </summary>
    public enum ConnectionType
    {
        Direct
    }
}
