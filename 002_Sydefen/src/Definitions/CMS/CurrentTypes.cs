namespace Sydefen.Definitions.CMS
{
    /// <summary>
    /// Which current of its sensor a CMS channel reports: the true RMS, the AC or the DC part.
    /// </summary>
    public enum CurrentTypes
    {
        Trms,
        Ac,
        DC
    }
}
