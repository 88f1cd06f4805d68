namespace Sydefen.Definitions.GlobalCache
{
    /// <summary>
    /// Kind of a port of a GlobalCache gateway, as its API names it ("IR", "IRBlaster", "IRTriPort",
    /// "IRTriPortBlaster", "SERIAL"); any other is unknown.
    /// </summary>
    public enum GlobalCacheConnectorTypes
    {
        unknown = 0,
        ir = 1,
        irblaster = 2,
        irtriport = 3,
        irblastertriport = 4,
        serial = 5,
    }
}
