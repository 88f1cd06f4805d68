namespace Sydefen.ComponentUtils.OCPP.V16
{
	/// <summary>
	/// Outcome of an operation: a code plus a description that is never null. The OCPP 2.0.1
	/// result does the work (trimming, equality, text); this one names its code in the 1.6 codes,
	/// which list the same values in the same order.
	/// </summary>
	public class Result : V201.Core.Result
	{
        public new ResultCodes ResultCode
        {
            get { return (ResultCodes)base.ResultCode; }
        }

        public Result(ResultCodes resultCode, string description = null)
            : base((V201.Core.ResultCodes)resultCode, description)
		{
		}

        public static new Result Unknown(string description = null)
        {
            return new Result(ResultCodes.Unknown, description);
        }

        public static new Result OK(string description = null)
        {
            return new Result(ResultCodes.OK, description);
        }

        public static new Result Partly(string description = null)
        {
            return new Result(ResultCodes.Partly, description);
        }

        public static new Result NotAuthorized(string description = null)
        {
            return new Result(ResultCodes.NotAuthorized, description);
        }

        public static new Result InvalidId(string description = null)
        {
            return new Result(ResultCodes.InvalidId, description);
        }

        public static new Result Server(string description = null)
        {
            return new Result(ResultCodes.Server, description);
        }

        public static new Result Format(string description = null)
        {
            return new Result(ResultCodes.Format, description);
        }
    }
}
