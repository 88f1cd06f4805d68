namespace Sydefen.Definitions.WCF
{
    /// <summary>
    /// Checks binding names read from the settings.
    /// </summary>
    public static class WCFChecker
    {
        /// <summary>
        /// true when the name is one of the bindings of WCFDef.GetBindings ("No Binding", empty
        /// and unknown names are not).
        /// </summary>
        public static bool IsBindingTypeValid(string sBinding)
        {
            return sBinding != null && WCFDef.GetBindings().Contains(sBinding);
        }
    }
}
