using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.Info
{
    /// <summary>
    /// The pages of a project, or the pages below a page.
    /// </summary>
    [Serializable]
    public class PageInfoList : List<PageInfo>
    {
    }
}
