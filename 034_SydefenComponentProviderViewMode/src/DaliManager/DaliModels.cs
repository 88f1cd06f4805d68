/*
 * Turns stored DALI batch test records into read-only display values for binding, and defines
 * plain holders that pair a channel with its latest test records. DaliBatchHistoryModel is created
 * only through Import and wraps one record. Every getter recomputes its value from that record on
 * each read, so nothing is cached. Time stamps are formatted by the current UI culture code. Test
 * type and pass state become text looked up in the resource cache under "DALIMANAGERCONTROL".
 */
using Sydefen.Definitions.Dali;
using Sydefen.Definitions.DB;
using System;
using System.Collections.Generic;
using System.Text;

namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
    public class DaliBatchHistoryModel : Sydefen.Utils.WpfUtils.BindableObject
    {
        /// <summary>
        /// The private constructor replaces this default instance, so the getters always read the
        /// record given to Import. A null record makes them throw NullReferenceException.
        /// </summary>
        private DaliDbBatchRecord _BatchRecord = new DaliDbBatchRecord();

        public long DBID
        {
            get
            {
                return _BatchRecord.DBID;
            }
        }

        public byte TestGroup
        {
            get
            {
                return _BatchRecord.TestGroup;
            }
        }

        public string StartedTimeStamp
        {
            get
            {
                string result = string.Empty;
                // The culture code is lowercased before the comparison, so any casing of en-AU
                // takes the fixed pattern.
                if (Sydefen.Components.Resources.TranslatorDictionary.CurrentCultureCode.ToLower().Equals("en-au"))
                {
                    // This is a fixed day-first, 12-hour form. A start at 14:07 shows its time as
                    // "02:07 PM" after the dd/MM/yyyy date.
                    result = _BatchRecord.StartedTimeStamp.ToString("dd/MM/yyyy hh:mm tt");
                }
                else
                {
                    // Other cultures use "g", which is that culture's short date plus short time.
                    // A code the CultureInfo constructor does not accept throws, and nothing here
                    // catches it.
                    result = _BatchRecord.StartedTimeStamp.ToString("g", new System.Globalization.CultureInfo(Sydefen.Components.Resources.TranslatorDictionary.CurrentCultureCode));
                }
                return result;
            }
        }

        public int TestType
        {
            get
            {
                return (int)_BatchRecord.TestType;
            }
        }

        /// <summary>
        /// Read-only string property indicating the test type
        /// </summary>
        public string TestTypeText
        {
            get
            {
                string result = string.Empty;
                // The switch has no default branch, so a test type not listed gives an empty
                // string.
                switch (_BatchRecord.TestType)
                {
                    case DaliTestCommands.DALI_FT:
                        result = Components.Resources.ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestType_FT");
                        break;
                    case DaliTestCommands.DALI_DT:
                        result = Components.Resources.ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestType_DT");
                        break;
                    case DaliTestCommands.DALI_PT:
                        result = Components.Resources.ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestType_PT");
                        break;
                    case DaliTestCommands.DALI_BT:
                        result = Components.Resources.ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestType_BT");
                        break;
                }
                return result;
            }
        }


        public string FinishedTimeStamp
        {
            get
            {
                string result = string.Empty;
                // DateTime.MinValue is checked first, so that value always shows the translated
                // placeholder text and is never formatted by culture.
                if (_BatchRecord.Result.FinishedTimeStamp == DateTime.MinValue)
                {
                    result = Components.Resources.ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_Batch_FinishedTimeMinValue");
                }
                else if (Sydefen.Components.Resources.TranslatorDictionary.CurrentCultureCode.ToLower().Equals("en-au"))
                {
                    result = _BatchRecord.Result.FinishedTimeStamp.ToString("dd/MM/yyyy hh:mm tt");
                }
                else
                {
                    result = _BatchRecord.Result.FinishedTimeStamp.ToString("g", new System.Globalization.CultureInfo(Sydefen.Components.Resources.TranslatorDictionary.CurrentCultureCode));
                }
                return result;
            }
        }

        public bool TestStopped
        {
            get
            {
                return _BatchRecord.Result.TestStopped;
            }
        }



        public bool Pass
        {
            get
            {
                return _BatchRecord.Result.Pass;
            }
        }

        /// <summary>
        /// Read-only string property indicating if test passed.
        /// </summary>
        public string PassText
        {
            get
            {
                string result = string.Empty;
                // Only Pass decides the text. TestStopped has no effect on it.
                if (_BatchRecord.Result.Pass)
                {
                    result = Components.Resources.ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestResult_Passed");
                }
                else
                {
                    result = Components.Resources.ResourceCache.Instance.GetString("DALIMANAGERCONTROL", "DALIMANAGER_TestResult_Failed");
                }
                return result;
            }
        }

        public float FailRate
        {
            get
            {
                // The fraction becomes a percentage rounded to two decimals. For example, 0.123456
                // becomes 12.3456 and is shown as 12.35.
                return Convert.ToSingle(Math.Round(_BatchRecord.Result.FailRate * 100, 2));
            }
        }

        private DaliBatchHistoryModel(DaliDbBatchRecord BatchRecord)
        {
            _BatchRecord = BatchRecord;
        }

        public static DaliBatchHistoryModel Import(DaliDbBatchRecord BatchRecord)
        {
            var result = new DaliBatchHistoryModel(BatchRecord);
            return result;
        }
    }

    /// <summary>
    /// A list type with no added members, which gives the collection its own name.
    /// </summary>
    public class DaliLastTestList : List<DaliLastTest>
    {
        public DaliLastTestList()
        {

        }
    }

    /// <summary>
    /// Data holder with no logic. It pairs a channel with its last passed and last failed record
    /// for each of three test kinds. Nothing here assigns the records, so any of them may be null.
    /// </summary>
    public class DaliLastTest
    {
        public Sydefen.Definitions.Dali.DaliChannel DaliDevice { get; set; }

        public Sydefen.Definitions.Dali.DaliDBRecord LastFtTestPassed { get; set; }

        public Sydefen.Definitions.Dali.DaliDBRecord LastFtTestFailed { get; set; }

        public Sydefen.Definitions.Dali.DaliDBRecord LastBattTestPassed { get; set; }

        public Sydefen.Definitions.Dali.DaliDBRecord LastBattTestFailed { get; set; }

        public Sydefen.Definitions.Dali.DaliDBRecord LastDurTestPassed { get; set; }

        public Sydefen.Definitions.Dali.DaliDBRecord LastDurTestFailed { get; set; }

    }
}
