namespace Sydefen.Definitions.Salto
{
    /// <summary>
    /// Names of the Salto component's shared properties: the entity's name, "#" and the resource
    /// key of the output.
    /// </summary>
    public static class HelperFunctions
    {
        public static string GetEntitySpNameFromChannelName(SaltoEntity entity, string resKeySuffix)
        {
            return entity.Name + "#" + resKeySuffix;
        }
    }
}
