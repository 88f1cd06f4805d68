using System.Collections.Generic;
using Sydefen.Definitions.MediaManager;

namespace Sydefen.Definitions.Lists
{
    public class MediaElementList : List<AMediaElement>
    {
    }
}
