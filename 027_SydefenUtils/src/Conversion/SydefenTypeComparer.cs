/*
 * Decides whether one type fits another type, or any of a set of receiver types, using the groups
 * in SydefenTypeChecker. The pair overload runs a fixed cascade of group rules and stops at the
 * first that holds. The array overload first applies wildcard rules for DataPointValue, object and
 * string, then falls back to the pair overload for each receiver in turn.
 */
using System;
using Sydefen.Definitions.DataPoint;


namespace Sydefen.Utils.Conversion
{
    public class SydefenTypeComparer
    {

        /// <summary>
        /// Rules are tried in order: identical types, either side a string (so Int32 with String is
        /// true), both bool, both numeric (Byte with Double is true), a numeric with a bool in
        /// either direction (Int32 with Boolean is true), then both date/time. DateTime with Int32
        /// fails every rule and gives false.
        /// </summary>
        public static bool Compare(Type tp1, Type tp2)
        {
            bool retVal = false;
            if (tp1 != null && tp2 != null)
            {
                retVal = (tp1 == tp2);

                if (!retVal)
                {
                    Boolean cmpStr1 = SydefenTypeChecker.IsString(tp1);
                    Boolean cmpStr2 = SydefenTypeChecker.IsString(tp2);
                    retVal = (cmpStr1 || cmpStr2);

                    if (!retVal)
                    {
                        Boolean cmpBool1 = SydefenTypeChecker.IsBool(tp1);
                        Boolean cmpBool2 = SydefenTypeChecker.IsBool(tp2);
                        retVal = cmpBool1 && cmpBool2;

                        if (!retVal)
                        {
                            Boolean cmpNum1 = SydefenTypeChecker.IsNumeric(tp1);
                            Boolean cmpNum2 = SydefenTypeChecker.IsNumeric(tp2);
                            retVal = cmpNum1 && cmpNum2;

                            if (!retVal)
                            {
                                retVal = cmpNum1 && cmpBool2 || cmpNum2 && cmpBool1;

                                if (!retVal)
                                {
                                    retVal = SydefenTypeChecker.IsDateTime(tp1) && SydefenTypeChecker.IsDateTime(tp2);
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // A null on either side counts as compatible, unlike the array overload, which
                // returns false for a null sender.
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Returns false for a null sender. It returns true for a DataPointValue or object sender
        /// even when tpReceiver is null. Otherwise a null receiver array gives false.
        /// </summary>
        public static bool Compare(Type tpSender, Type[] tpReceiver)
        {
            bool retVal = false;

            if (tpSender != null)
            {
                if (SydefenTypeChecker.IsDataPointValueBaseClass(tpSender))
                    retVal = true;
                else if (SydefenTypeChecker.IsObject(tpSender))
                    retVal = true;
                else
                {
                    if (tpReceiver != null)
                    {
                        // A direct DataPointValue subclass fits a receiver of exactly
                        // DataPointValue. The object test here takes the whole array, so it gives
                        // the same answer on every pass.
                        if (SydefenTypeChecker.IsDataPointValueDescendantClass(tpSender))
                        {
                            foreach (Type tpRec in tpReceiver)
                            {
                                if (SydefenTypeChecker.IsDataPointValueBaseClass(tpRec) || SydefenTypeChecker.IsObject(tpReceiver))
                                {
                                    retVal = true;
                                    break;
                                }
                            }
                        }
                        if (!retVal)
                        {
                            // An object-like or string receiver accepts any sender, which matches
                            // the pair overload's rule that a string on either side always fits.
                            foreach (Type tpRec in tpReceiver)
                            {
                                if (SydefenTypeChecker.IsObject(tpRec) || SydefenTypeChecker.IsString(tpRec))
                                {
                                    retVal = true;
                                    break;
                                }
                            }

                            if (!retVal)
                            {
                                // Falls back to the pair rules per receiver. For example, sender
                                // Int32 with receivers {DateTime, Boolean} fails on DateTime and
                                // passes on Boolean through the numeric-bool rule, so the result
                                // is true. A null element reaching this loop also gives true.
                                foreach (Type tpRec in tpReceiver)
                                {
                                    if (SydefenTypeComparer.Compare(tpSender, tpRec))
                                    {
                                        retVal = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }
    }
}
