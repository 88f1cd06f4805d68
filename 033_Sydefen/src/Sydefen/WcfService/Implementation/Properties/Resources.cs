namespace Sydefen.WcfService.Implementation.Properties
{
    /// <summary>
    /// The resources of the server communication (Resources.resx beside it).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Sydefen.WcfService.Implementation.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The password of the WebSocket host's certificate file (SydefenServer.pfx).
        /// </summary>
        internal static string WSData01
        {
            get { return ResourceManager.GetString("WSData01"); }
        }
    }
}
