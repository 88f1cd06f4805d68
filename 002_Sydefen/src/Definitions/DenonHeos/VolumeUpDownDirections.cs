namespace Sydefen.Definitions.DenonHeos
{
    public enum VolumeUpDownDirections
    {
        Up,
        Down
    }
}
