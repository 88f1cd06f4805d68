/*
 * Gives a list of FileStatusInfo entries a collection data contract so that it serializes as a
 * collection.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.WcfService.DataContracts
{
    [CollectionDataContract]
    public class FileStatusInfoList : List<FileStatusInfo>
    {
        public FileStatusInfoList() : base()
        {
        }
    }
}
