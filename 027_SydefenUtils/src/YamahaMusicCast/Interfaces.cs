/*
 * A debug callback signature, and IResponse, whose ResponseCode carries the DataMember name
 * response_code.
 */
using System.Runtime.Serialization;

namespace Sydefen.Utils.YamahaMusicCast
{
    public delegate void YamahaMusicCastDebugDelegate(YamahaMusicCastDebugEventArgs Args);

    public interface IResponse
    {

        [DataMember(Name = "response_code")]
        int ResponseCode
        {
            get;
            set;
        }
    }
}
