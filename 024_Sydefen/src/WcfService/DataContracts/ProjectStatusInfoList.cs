/*
 * Plain list of ProjectStatusInfo entries, without a collection data contract attribute.
 */
using System.Collections.Generic;


namespace Sydefen.WcfService.DataContracts
{
    public class ProjectStatusInfoList : List<ProjectStatusInfo>
    {
        public ProjectStatusInfoList() : base()
        {
        }
    }
}
