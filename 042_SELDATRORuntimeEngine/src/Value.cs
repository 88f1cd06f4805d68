/*
 * Value holds a number of any supported kind, Boolean to Double, as one double tagged with a
 * TypeCode that decides its range, division rounding and text form. Arithmetic and ordering
 * operators throw NotSupportedException unless both tags match, while == and != report different
 * tags as unequal. Results of +, - and * are stored unclamped; the Would...Succeed methods instead
 * redo a step in double and compare it with the tag's MinValue and MaxValue, returning an
 * ErrorCode. The As... accessors convert back through Convert, which rounds and throws
 * OverflowException when the number does not fit.
 */
using System;

namespace SELDATRO.RuntimeEngine
{
    public struct Value
    {
        #region types

        /// <summary>
        /// Outcome of the Would...Succeed checks: OK when the result lies within the tag's range,
        /// GreaterMax or SmallerMin when it lies above or below, DivisionByZero for a zero divisor.
        /// </summary>
        public enum ErrorCode
        {
            OK, GreaterMax, SmallerMin, DivisionByZero
        }

        #endregion types

        #region members

        #region data

        /// <summary>
        /// Decides range, rounding and formatting; default(Value) leaves it TypeCode.Empty, for
        /// which MinValue and MaxValue throw ArgumentException and ToString falls back to the
        /// struct's type name.
        /// </summary>
        private TypeCode _type;
        /// <summary>
        /// Every kind is stored here as a double, so integers beyond 2^53, such as large Int64 or
        /// UInt64 values, are rounded on the way in.
        /// </summary>
        private double _theValue;

        #endregion

        #region computed

        /// <summary>
        /// Built fresh on each read from the tag; both carry this value's tag, so they can be
        /// compared with it without a type mismatch.
        /// </summary>
        public Value MaxValue { get { return GetMaxValueByTypeCode(this.ValueType); } }
        public Value MinValue { get { return GetMinValueByTypeCode(this.ValueType); } }

        public TypeCode ValueType { get { return _type; } }

        /// <summary>
        /// Any nonzero stored number reads as true, so Int32 -3 gives true and only 0 gives false.
        /// </summary>
        public bool AsBoolean { get { if (_theValue == 0) return false; else return true; } }
        /// <summary>
        /// Convert rounds to the nearest integer with ties going to the even one, so 2.5 reads as 2
        /// and 3.5 as 4 through AsInt32, and a number outside the target range, such as 255.6
        /// through AsUInt8, throws OverflowException.
        /// </summary>
        public byte AsUInt8 { get { return Convert.ToByte(_theValue); } }
        public sbyte AsInt8 { get { return Convert.ToSByte(_theValue); } }
        public ushort AsUInt16 { get { return Convert.ToUInt16(_theValue); } }
        public short AsInt16 { get { return Convert.ToInt16(_theValue); } }
        public uint AsUInt32 { get { return Convert.ToUInt32(_theValue); } }
        public int AsInt32 { get { return Convert.ToInt32(_theValue); } }
        public ulong AsUInt64 { get { return Convert.ToUInt64(_theValue); } }
        public long AsInt64 { get { return Convert.ToInt64(_theValue); } }
        /// <summary>
        /// The only accessor that returns the stored double untouched, without rounding or a range
        /// check.
        /// </summary>
        public double AsDouble { get { return _theValue; } }
        public float AsSingle { get { return Convert.ToSingle(_theValue); } }

        #endregion

        #endregion


        #region constructors

        /// <summary>
        /// Accepts any tag and any number without checking that one fits the other; an unsupported
        /// tag only fails later, in MinValue, MaxValue or the Would...Succeed methods.
        /// </summary>
        public Value(TypeCode type, double theValue)
        {
            _type = type;
            _theValue = theValue;
        }

        /// <summary>
        /// true is stored as 1 and false as 0, matching the Boolean range of 0 to 1 used by the
        /// range checks.
        /// </summary>
        public Value(bool theValue)
        {
            _type = TypeCode.Boolean;
            _theValue = theValue ? 1 : 0;
        }

        /// <summary>
        /// The float is widened to double, so 0.1f is stored as the double nearest to that float,
        /// slightly above 0.1, and ToString later prints those extra digits.
        /// </summary>
        public Value(float theValue)
        {
            _type = TypeCode.Single;
            _theValue = Convert.ToDouble(theValue);
        }

        public Value(double theValue)
        {
            _type = TypeCode.Double;
            _theValue = Convert.ToDouble(theValue);
        }

        public Value(Byte theValue)
        {
            _type = TypeCode.Byte;
            _theValue = Convert.ToDouble(theValue);
        }

        public Value(SByte theValue)
        {
            _type = TypeCode.SByte;
            _theValue = Convert.ToDouble(theValue);
        }

        public Value(Int16 theValue)
        {
            _type = TypeCode.Int16;
            _theValue = Convert.ToDouble(theValue);
        }

        public Value(UInt16 theValue)
        {
            _type = TypeCode.UInt16;
            _theValue = Convert.ToDouble(theValue);
        }

        public Value(Int32 theValue)
        {
            _type = TypeCode.Int32;
            _theValue = Convert.ToDouble(theValue);
        }

        public Value(UInt32 theValue)
        {
            _type = TypeCode.UInt32;
            _theValue = Convert.ToDouble(theValue);
        }

        public Value(Int64 theValue)
        {
            _type = TypeCode.Int64;
            _theValue = Convert.ToDouble(theValue);
        }

        /// <summary>
        /// UInt64 values above 2^53 lose their lowest bits here; UInt64.MaxValue becomes 2^64,
        /// which AsUInt64 can no longer convert back.
        /// </summary>
        public Value(UInt64 theValue)
        {
            _type = TypeCode.UInt64;
            _theValue = Convert.ToDouble(theValue);
        }

        #endregion

        #region methods

        #region overloads

        /// <summary>
        /// Compares two Value values including the type of the value
        /// </summary>
        public static bool operator ==(Value leftSide, Value rightSide)
        {
            // Equality needs both the tag and the stored number to match, so Int32 1 and Double 1
            // are unequal rather than an error, unlike the ordering operators.
            return leftSide.Equals(rightSide);
        }

        /// <summary>
        /// Inverted check on public static bool operator ==. See there for details
        /// </summary>
        public static bool operator !=(Value leftSide, Value rightSide)
        {
            return !leftSide.Equals(rightSide);
        }

        public static bool operator <(Value leftSide, Value rightSide)
        {
            // Ordering is only defined between equal tags; comparing Int32 1 with Double 2 throws
            // NotSupportedException instead of converting either side.
            if (leftSide.ValueType != rightSide.ValueType)
            {
                throw new NotSupportedException("Comparison of different types");
            }
            return leftSide._theValue < rightSide._theValue;
        }

        public static bool operator >(Value leftSide, Value rightSide)
        {
            if (leftSide.ValueType != rightSide.ValueType)
            {
                throw new NotSupportedException("Comparison of different types");
            }
            return leftSide._theValue > rightSide._theValue;
        }

        public static bool operator <=(Value leftSide, Value rightSide)
        {
            if (leftSide.ValueType != rightSide.ValueType)
            {
                throw new NotSupportedException("Comparison of different types");
            }
            return leftSide._theValue <= rightSide._theValue;
        }

        public static bool operator >=(Value leftSide, Value rightSide)
        {
            if (leftSide.ValueType != rightSide.ValueType)
            {
                throw new NotSupportedException("Comparison of different types");
            }
            return leftSide._theValue >= rightSide._theValue;
        }

        public static Value operator +(Value leftSide, Value rightSide)
        {
            if (leftSide.ValueType != rightSide.ValueType)
            {
                throw new NotSupportedException("Addition of different types");
            }
            // The result keeps the left tag and is neither clamped nor wrapped: Byte 200 + Byte
            // 100 stores 300, which AsUInt8 then rejects with OverflowException; WouldAddSucceed
            // reports that case as GreaterMax.
            return new Value(leftSide._type, leftSide._theValue + rightSide._theValue);
        }

        public static Value operator -(Value leftSide, Value rightSide)
        {
            if (leftSide.ValueType != rightSide.ValueType)
            {
                throw new NotSupportedException("Subtraction of different types");
            }
            // Same unclamped rule as addition: Byte 5 - Byte 10 stores -5, below the Byte minimum
            // of 0.
            return new Value(leftSide._type, leftSide._theValue - rightSide._theValue);
        }

        public static Value operator *(Value leftSide, Value rightSide)
        {
            if (leftSide.ValueType != rightSide.ValueType)
            {
                throw new NotSupportedException("Multiplication of different types");
            }
            // Unclamped as well: SByte -128 * SByte -1 stores 128, one above the SByte maximum.
            return new Value(leftSide._type, leftSide._theValue * rightSide._theValue);
        }

        public static Value operator /(Value leftSide, Value rightSide)
        {
            if (leftSide.ValueType != rightSide.ValueType)
            {
                throw new NotSupportedException("Division of different types");
            }
            // Integer types are truncated toward zero, so Int32 7 / 2 stores 3.
            double quotient = leftSide._theValue / rightSide._theValue;
            // Every tag other than Single and Double counts as integral here, Boolean included.
            // There is no zero check: Int32 5 / 0 gives positive infinity, Math.Truncate leaves it
            // as is, and reading it through AsInt32 throws OverflowException; WouldDevideSucceed
            // reports DivisionByZero instead.
            if (leftSide._type != TypeCode.Single && leftSide._type != TypeCode.Double)
            {
                quotient = Math.Truncate(quotient);
            }
            return new Value(leftSide._type, quotient);
        }

        public override string ToString()
        {
            // Signed kinds print through Int64 and unsigned kinds through UInt64, so a stored
            // fraction is rounded like the As... accessors: new Value(TypeCode.Int32, 2.5) prints
            // 2.
            switch (_type)
            {
                case TypeCode.Boolean:
                    return AsBoolean.ToString();
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return Convert.ToInt64(_theValue).ToString();
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return Convert.ToUInt64(_theValue).ToString();
                case TypeCode.Single:
                case TypeCode.Double:
                    // Single and Double print the stored double, so a Single prints the widened
                    // value rather than the float's own shorter text.
                    return Convert.ToDouble(_theValue).ToString();
                default:
                    // Reached for TypeCode.Empty, Char, Decimal, String and the other kinds with
                    // no range, where the struct's default text, its type name, is returned.
                    return base.ToString();
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion overloads


        /// <summary>
        /// Creates a default value of the given type
        /// </summary>
        public static Value CreateDefault(TypeCode type)
        {
            // Stores 0 under the given tag, which reads as false for Boolean; the tag is not
            // validated, so an unsupported one is accepted here.
            return new Value(type, 0.0);
        }

        /// <summary>
        /// Adds in double and compares with the tag's range without changing this value: Byte 200
        /// with Byte 100 gives 300, above 255, so GreaterMax; a tag mismatch throws
        /// NotSupportedException to the caller rather than returning a code.
        /// </summary>
        public Value.ErrorCode WouldAddSucceed(Value thisOne)
        {
            try
            {
                if (_type != thisOne.ValueType)
                {
                    throw new NotSupportedException("Must have same type types");
                }
                double newValue = this.AsDouble + thisOne.AsDouble;
                // Boundaries count as success: Byte 200 plus Byte 55 equals 255 and returns OK.
                if (newValue > MaxValue.AsDouble)
                {
                    return ErrorCode.GreaterMax;
                }
                else if (newValue < MinValue.AsDouble)
                {
                    return ErrorCode.SmallerMin;
                }
                else
                {
                    return ErrorCode.OK;
                }
            }
            catch (OverflowException)
            {
                return ErrorCode.GreaterMax;
            }
        }

        /// <summary>
        /// Same check for subtraction: Byte 5 minus Byte 10 gives -5, below the Byte minimum of 0,
        /// so SmallerMin.
        /// </summary>
        public Value.ErrorCode WouldSubtractSucceed(Value thisOne)
        {
            try
            {
                if (_type != thisOne.ValueType)
                {
                    throw new NotSupportedException("Must have same type types");
                }
                double newValue = this.AsDouble - thisOne.AsDouble;
                if (newValue > MaxValue.AsDouble)
                {
                    return ErrorCode.GreaterMax;
                }
                else if (newValue < MinValue.AsDouble)
                {
                    return ErrorCode.SmallerMin;
                }
                else
                {
                    return ErrorCode.OK;
                }
            }
            catch (OverflowException)
            {
                return ErrorCode.GreaterMax;
            }
        }

        /// <summary>
        /// Same check for multiplication: SByte -128 times SByte -1 gives 128, above the SByte
        /// maximum of 127, so GreaterMax.
        /// </summary>
        public Value.ErrorCode WouldMultipliSucceed(Value thisOne)
        {
            try
            {
                if (_type != thisOne.ValueType)
                {
                    throw new NotSupportedException("Must have same type types");
                }
                double newValue = this.AsDouble * thisOne.AsDouble;
                if (newValue > MaxValue.AsDouble)
                {
                    return ErrorCode.GreaterMax;
                }
                else if (newValue < MinValue.AsDouble)
                {
                    return ErrorCode.SmallerMin;
                }
                else
                {
                    return ErrorCode.OK;
                }
            }
            catch (OverflowException)
            {
                return ErrorCode.GreaterMax;
            }
        }

        /// <summary>
        /// The divisor is checked for zero before dividing, so Int32 5 by 0 returns DivisionByZero
        /// instead of comparing an infinity; Int32.MinValue by -1 gives 2147483648, one above the
        /// Int32 maximum, so GreaterMax.
        /// </summary>
        public Value.ErrorCode WouldDevideSucceed(Value thisOne)
        {
            try
            {
                if (_type != thisOne.ValueType)
                {
                    throw new NotSupportedException("Must have same type types");
                }
                if (thisOne.AsDouble == 0.0)
                {
                    return ErrorCode.DivisionByZero;
                }
                // The quotient is compared before any truncation: Int32 7 by 2 is checked as 3.5,
                // while operator / would store 3.
                double newValue = this.AsDouble / thisOne.AsDouble;
                if (newValue > MaxValue.AsDouble)
                {
                    return ErrorCode.GreaterMax;
                }
                else if (newValue < MinValue.AsDouble)
                {
                    return ErrorCode.SmallerMin;
                }
                else
                {
                    return ErrorCode.OK;
                }
            }
            catch (OverflowException)
            {
                return ErrorCode.GreaterMax;
            }
        }

        public override bool Equals(object obj)
        {
            // The unboxing cast requires obj to be a boxed Value; any other object, or null,
            // throws instead of returning false.
            Value other = (Value)obj;
            // The stored doubles are compared exactly, so two results that differ only by
            // rounding, such as Double 0.1 + 0.2 against Double 0.3, are unequal.
            if (this._type == other._type && this._theValue == other._theValue)
            {
                return true;
            }
            return false;
        }

        #endregion methods

        #region private methodes

        /// <summary>
        /// Returns the minimum value of the given type
        /// </summary>
        private static Value GetMinValueByTypeCode(TypeCode type)
        {
            // Boolean and all unsigned tags share the minimum 0; Single.MinValue and
            // Double.MinValue are the most negative finite values, not the smallest positive ones.
            double min = 0.0;
            switch (type)
            {
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    min = (double)Byte.MinValue;
                    break;
                case TypeCode.SByte:
                    min = (double)SByte.MinValue;
                    break;
                case TypeCode.Int16:
                    min = (double)Int16.MinValue;
                    break;
                case TypeCode.Int32:
                    min = (double)Int32.MinValue;
                    break;
                case TypeCode.Int64:
                    min = (double)Int64.MinValue;
                    break;
                case TypeCode.Single:
                    min = (double)Single.MinValue;
                    break;
                case TypeCode.Double:
                    min = (double)Double.MinValue;
                    break;
                default:
                    throw new ArgumentException("Unsupported type", "type");
            }
            return new Value(type, min);
        }

        /// <summary>
        /// Returns the maximum value of the given type
        /// </summary>
        private static Value GetMaxValueByTypeCode(TypeCode type)
        {
            // Boolean is capped at 1. UInt64.MaxValue and Int64.MaxValue are not exact in a double
            // and round up to 2^64 and 2^63, the bounds the range checks actually compare against.
            double max = 0.0;
            switch (type)
            {
                case TypeCode.Boolean:
                    max = 1;
                    break;
                case TypeCode.Byte:
                    max = (double)Byte.MaxValue;
                    break;
                case TypeCode.UInt16:
                    max = (double)UInt16.MaxValue;
                    break;
                case TypeCode.UInt32:
                    max = (double)UInt32.MaxValue;
                    break;
                case TypeCode.UInt64:
                    max = (double)UInt64.MaxValue;
                    break;
                case TypeCode.SByte:
                    max = (double)SByte.MaxValue;
                    break;
                case TypeCode.Int16:
                    max = (double)Int16.MaxValue;
                    break;
                case TypeCode.Int32:
                    max = (double)Int32.MaxValue;
                    break;
                case TypeCode.Int64:
                    max = (double)Int64.MaxValue;
                    break;
                case TypeCode.Single:
                    max = (double)Single.MaxValue;
                    break;
                case TypeCode.Double:
                    max = (double)Double.MaxValue;
                    break;
                default:
                    throw new ArgumentException("Unsupported type", "type");
            }
            return new Value(type, max);
        }

        #endregion
    }
}
