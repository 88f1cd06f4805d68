using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.AnimatedController
{
    /// <summary>
    /// The images of an animated controller in their order.
    /// </summary>
    [Serializable]
    public class AnimatedControllerImageInfoList : List<AnimatedControllerImageInfo>
    {
    }
}
