namespace Sydefen.Definitions.Graphic
{
    /// <summary>
    /// What a visual brush of the first binary brush format (027 BinarySydefenBrushConverterV1)
    /// shows, written as one byte: a rectangle or a bitmap.
    /// </summary>
    public enum VisualBrushUIElementType : byte
    {
        Rectangle,
        Bitmap
    }
}
