/*
 * Exposes the reply's response_code, which CheckSuccsess accepts only when it is zero.
 */
namespace Sydefen.Utils.YamahaMusicCast
{
    public interface IResponse
    {
        int ResponseCode { get; set; } //{"response_code":0}
    }
}
