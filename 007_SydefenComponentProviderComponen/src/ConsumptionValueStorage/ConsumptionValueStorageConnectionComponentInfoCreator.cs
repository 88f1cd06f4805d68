/*
 * Builds the ConnectionComponentInfo table that lists a consumption value storage component's
 * shared properties. It creates fixed columns, then one group column per level of the deepest
 * channel name. First it adds one row per channel input property, then one row per other
 * non-static shared property. InitializeStructure must run first because the column count and row
 * padding depend on groupsCount. Both groupsCount and channelGroups are static fields and are
 * reset on each Create call.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Lists;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.ConsumptionValueStorage
{
    public class ConsumptionValueStorageConnectionComponentInfoCreator
    {
        /// <summary>
        /// Maps each channel name to its split segments. It is rebuilt on every Create call.
        /// </summary>
        private static Dictionary<string, List<string>> channelGroups;
        /// <summary>
        /// Number of segments in the longest channel name. This sets how many group columns each
        /// row has.
        /// </summary>
        private static int groupsCount;
        /// <summary>
        /// Name segments removed from property display names before the remaining segments fill the
        /// group columns.
        /// </summary>
        private static List<string> deleteNames = new List<string>() { "Channels", "AmountBudgetAlarm", "CostsBudgetAlarm", "MonthTrend", "TodayTrend", "WeekTrend", "YearTrend" };


        public static ConnectionComponentInfo Create(ConsumptionValueStorageComponent component, System.Lazy<SharedPropertyInfoList> lst)
        {
            InitializeStructure(component);

            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // Fixed columns come first: index 0 Sp Name, 1 Full Name, 2 ValueType, 3 SPID and 4
            // Name. Every row must supply values in this order, followed by one value per group
            // column.
            cci.ColumnList.Add(new ColumnInfo(0, int.MaxValue, DPTViewRes.DPTVIEW_SP_NAME, false, true, true));
            cci.DPs.Columns.Add(new DataColumn()
            {
                Caption = DPTViewRes.DPTVIEW_SP_NAME,
                ColumnName = "Sp Name",
                ReadOnly = true,
                DataType = typeof(string)
            });

            cci.ColumnList.Add(new ColumnInfo(1, int.MaxValue, DPTViewRes.DPTVIEW_FULL_NAME, false, true, true));
            cci.DPs.Columns.Add(new DataColumn()
            {
                Caption = DPTViewRes.DPTVIEW_FULL_NAME,
                ColumnName = "Full Name",
                ReadOnly = true,
                DataType = typeof(string)
            });

            cci.ColumnList.Add(new ColumnInfo(2, int.MaxValue, DPTViewRes.DPTVIEW_CONSUMPTIONVALUE_VALUE_TYPE, false, true, true));
            cci.DPs.Columns.Add(new DataColumn()
            {
                Caption = DPTViewRes.DPTVIEW_CONSUMPTIONVALUE_VALUE_TYPE,
                ColumnName = "ValueType",
                ReadOnly = true,
                DataType = typeof(string)
            });

            cci.ColumnList.Add(new ColumnInfo(3, int.MaxValue, "SPID", false, false, false));
            cci.DPs.Columns.Add(new DataColumn()
            {
                Caption = "SPID",
                ColumnName = "SPID",
                ReadOnly = true,
                DataType = typeof(SharedPropertyID)
            });

            cci.ColumnList.Add(new ColumnInfo(4, 0, "Name", true, true, false, new IntegerList()));
            cci.DPs.Columns.Add(new DataColumn()
            {
                Caption = "Name",
                ColumnName = "Name",
                ReadOnly = true,
                DataType = typeof(string)
            });

            // Group columns are named Gr1 to GrN at indexes 5 to 4+N. Each index is registered in
            // the Name column's GroupIndexList.
            for (int i = 1; i < groupsCount + 1; i++)
            {
                cci.ColumnList.Add(new ColumnInfo(4 + i, int.MaxValue, "Group", false, false, false));
                cci.DPs.Columns.Add(new DataColumn()
                {
                    Caption = "",
                    ColumnName = "Gr" + i.ToString(),
                    ReadOnly = true,
                    DataType = typeof(string)
                });
                cci.ColumnList.First(c => c.Name == "Name").GroupIndexList.Add(4 + i);
            }

            List<string> InputGroupList = new List<string>();
            foreach (ConsumptionValueStorageChannel chan in component.Inputs.Values)
            {
                List<string> temp = chan.Name.Split('#').ToList();

                // Group name is every segment but the last. Example: "A#B#C" gives "A#B", while a
                // single-segment name gives "".
                string groupName = temp.Count() > 1 ? temp.Take(temp.Count() - 1).Aggregate((current, next) => current + "#" + next) : "";

                StringBuilder sb = new StringBuilder();

                // Builds the input property's internal name by putting "Channels" before the last
                // segment. "A#B#C" becomes "A#B#Channels#C#Input", and "X" becomes "X#Input".
                sb.Append(temp.First());
                foreach (string s in temp.Skip(1))
                {
                    if (s == temp.Last())
                    {
                        sb.Append("#Channels#");
                    }
                    else
                    {
                        sb.Append("#");
                    }
                    sb.Append(s);
                }
                sb.Append("#Input");

                string name = sb.ToString();

                // These names are recorded so the later shared-property loop does not add the same
                // input properties a second time.
                InputGroupList.Add(name);

                // Pads shorter names by repeating the last segment up to groupsCount. Example:
                // with groupsCount 3, "X" becomes [X, X, X] and then [X, X, "X Properties"].
                for (int i = temp.Count; i < groupsCount; i++)
                {
                    temp.Add(string.Format("{0}", temp.Last()));
                }

                temp[temp.Count() - 1] = temp.Last().Replace(temp.Last(), string.Format("{0} Properties", temp.Last()));

                // The row reads "Input", internal name, value type, SPID, group name, then the
                // padded segments.
                AddExtraSPChannel(name, groupName, component, cci, chan, "Input", temp);
            }

            var e = component.GetSharedProperties();
            while (e.MoveNext())
            {
                SharedProperty sp = (SharedProperty)e.Current;
                // Static properties get no row. A non-static property whose SPID is missing from
                // lst gets "<Not found>" as its display name.
                if (!sp.IsStatic)
                {
                    string displayName = GetDisplayName(sp.SPID, lst);

                    if (!InputGroupList.Contains(displayName))
                    {
                        string[] temp = displayName.Split('#');

                        // Except also removes repeated segments, because it returns distinct
                        // elements. Example: "A#Channels#C#TodayTrend" leaves [A, C], which with
                        // groupsCount 3 pads to [A, C, "C Properties"].
                        List<string> temp2 = temp.Except(deleteNames).ToList<string>();

                        for (int i = temp2.Count; i < groupsCount; i++)
                        {
                            temp2.Add(string.Format("{0}", temp2.Last()));
                        }

                        temp2[temp2.Count() - 1] = string.Format("{0} Properties", temp2.Last());

                        // The last raw segment fills both Sp Name and Name. ValueType stays empty
                        // for these rows.
                        List<object> row = new List<object>() { temp.Last(), displayName , "", sp.SPID, temp.Last() };

                        row.AddRange(temp2);
                        cci.DPs.Rows.Add(row.ToArray());
                    }
                }
            }

            return cci;
        }

        private static void InitializeStructure(ConsumptionValueStorageComponent component)
        {
            channelGroups = new Dictionary<string, List<string>>();
            groupsCount = 0;

            foreach (ConsumptionValueStorageChannel ch in component.Inputs.Values)
            {
                var names = ch.Name.Split('#').ToList();
                int count = names.Count();

                if (count > groupsCount)
                {
                    groupsCount = count;
                }

                // Split always returns at least one element, so every channel name gets an entry
                // here.
                if (names.Count > 0)
                {
                    channelGroups.Add(ch.Name, names);
                }
            }
        }

        private static string GetDisplayName(SharedPropertyID spid, System.Lazy<SharedPropertyInfoList> lst)
        {
            string displayName = "<Not found>";

            // The first access to lst.Value builds the lazy list. Lookup is by SPID equality.
            SharedPropertyInfo info = lst.Value.Find(x => x.SPID == spid);

            if(info != null)
            {
                displayName = info.DisplayName;
            }

            return displayName;
        }

        private static void AddExtraSPChannel(string sSPName, string groupName, ConsumptionValueStorageComponent component, ConnectionComponentInfo cci, ConsumptionValueStorageChannel chan, string prName, List<string>groupsList)
        {
            // No row is added when the component has no shared property with this internal name.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            if (sp != null)
            {
                List<object> groups = new List<object>() { prName, sSPName, chan.ValueType, sp.SPID, groupName};

                if(groupsList != null)
                {
                    groups.AddRange(groupsList);
                }

                cci.DPs.Rows.Add(groups.ToArray());
            }
        }
    }
}
