namespace ImageDef
{
    /// <summary>
    /// How an image and the component showing it are fitted: the component takes the image's size, the image
    /// is stretched to the component, or the image keeps its size at one of nine places. The order is that of
    /// the display names of EditorDescriptorImageResizeAlignMode.
    /// </summary>
    public enum ImageResizeAlignMode
    {
        AutoSize,
        StretchImage,
        BottomCenterImage,
        BottomLeftImage,
        BottomRightImage,
        MiddleCenterImage,
        MiddleLeftImage,
        MiddleRightImage,
        TopCenterImage,
        TopLeftImage,
        TopRightImage
    }
}
