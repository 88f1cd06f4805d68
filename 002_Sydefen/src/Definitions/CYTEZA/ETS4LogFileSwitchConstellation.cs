namespace Sydefen.Definitions.CYTEZA
{
    /// <summary>
    /// Where the next batch of telegrams goes in the ETS4 telegram log. The finder names the values
    /// by what happens to the file, the archiver by where the batch is written: both name the same
    /// three values.
    /// </summary>
    public enum ETS4LogFileSwitchConstellation
    {
        DoNothing,
        SwitchFile,
        SwitchFileAndReturnRestToWrite,

        ExistingFile = DoNothing,
        NewFile = SwitchFile,
        DifferentFile = SwitchFileAndReturnRestToWrite
    }
}
