namespace Sydefen.Definitions.Graphic
{
    /// <summary>
    /// The kind of brush in the first binary brush format (027 BinarySydefenBrushConverterV1),
    /// written as one byte before the brush's data: none, a visual brush (a rectangle or a bitmap),
    /// a solid colour, a linear or radial gradient, an image, or a brush the format does not know.
    /// </summary>
    public enum BrushType : byte
    {
        Empty,
        VisualBrush,
        SolidColorBrush,
        LinearGradientBrush,
        RadialGradientBrush,
        ImageBrush,
        Unknown
    }
}
