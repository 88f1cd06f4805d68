/*
 * An immutable outcome that pairs a result code with a trimmed description, with a named factory
 * for each code and value equality over both fields.
 */
using System;

namespace Sydefen.ComponentUtils.OCPP.V201.Core
{
	public class Result : IEquatable<Result>
	{
        public ResultCodes ResultCode { get; }

        public string Description { get; }

        public Result(ResultCodes resultCode, string description = null)
		{
			ResultCode = resultCode;
            // Null or empty becomes "" and anything else is trimmed, so Description is never null;
            // "  busy " is stored as "busy".
            Description = !string.IsNullOrEmpty(description) ? description.Trim() : "";
		}

        public static Result Unknown(string description = null)
        {
            return new Result(ResultCodes.Unknown, description);
        }

        public static Result OK(string description = null)
        {
            return new Result(ResultCodes.OK, description);
        }

        public static Result Partly(string description = null)
        {
            return new Result(ResultCodes.Partly, description);
        }

        public static Result NotAuthorized(string description = null)
        {
            return new Result(ResultCodes.NotAuthorized, description);
        }

        public static Result InvalidId(string description = null)
        {
            return new Result(ResultCodes.InvalidId, description);
        }

        public static Result Server(string description = null)
        {
            return new Result(ResultCodes.Server, description);
        }

        public static Result Format(string description = null)
        {
            return new Result(ResultCodes.Format, description);
        }

        /// <summary>
        /// Two nulls compare equal and one null compares unequal; otherwise the typed Equals
        /// decides.
        /// </summary>
        public static bool operator ==(Result result1, Result result2)
        {
            if (ReferenceEquals(result1, result2))
                return true;
            if (result1 is null || result2 is null)
                return false;
            return result1.Equals(result2);
        }

        public static bool operator !=(Result result1, Result result2)
        {
            return !(result1 == result2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            Result oth = obj as Result;
            if (oth is null)
                return false;
            return Equals(oth);
        }

        public bool Equals(Result result)
        {
            if (result is null)
                return false;
            // Description comparison is ordinal and case-sensitive, so OK with "done" differs from
            // OK with "Done"; a null description and "" compare equal because both are stored as
            // "".
            return ResultCode.Equals(result.ResultCode) && Description.Equals(result.Description);
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so the code hash is scaled by 11 and then XORed
            // with the description hash; equal results give equal hashes.
            return ResultCode.GetHashCode() * 11 ^ (Description != null ? Description.GetHashCode() : 0);
        }

        public override string ToString()
        {
            // Yields, for example, "OK - done", or just "OK" when the description is empty.
            return ResultCode.ToString() + (!string.IsNullOrEmpty(Description) ? " - " + Description : "");
        }

    }
}
