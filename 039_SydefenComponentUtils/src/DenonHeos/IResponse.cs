/*
 * Every HEOS reply type exposes the "heos" header block as heosTag.
 */
using System.Runtime.Serialization;

namespace Sydefen.ComponentUtils.DenonHeos
{
    internal interface IResponse
    {
        [DataMember(Name = "heos")]
        HeosTag heosTag { get; set; }
    }
}
