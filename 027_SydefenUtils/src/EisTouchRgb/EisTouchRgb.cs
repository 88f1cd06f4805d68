/*
 * Defines the colour channel selector and the return codes for the RGB touch controller. In the
 * return codes, success is 0 and every failure is negative.
 */
namespace Sydefen.Utils.EisTouchRgb
{
    /// <summary>
    /// RED is 0, GREEN 1 and BLUE 2 by implicit numbering; ALL is 3.
    /// </summary>
    public enum IBMCU_COLOR : int
    {
        RED = 0x00,
        GREEN,
        BLUE,
        ALL
    }

    /// <summary>
    /// Because RET_SUCCESS is the only non-negative member, any negative result marks a failure.
    /// </summary>
    public enum MB_RET : int
    {
        RET_SUCCESS = 0x00,
        RET_NO_RESPONSE = -1,
        RET_DATA_ERROR = -2,
        RET_DATA_LENGTH_ERROR = -3,
        RET_COMMAND_ERROR = -4,
        RET_INVALID_OPEN = -5,
        RET_ERROR_CODE = -6,
        RET_NOT_SUCCESS = -7,
        RET_UNKNOWN = -8,
    }
}
