/*
 * Converts grid sizes to "N x N" labels and reads the leading number back from a label.
 */
namespace Sydefen.Editor.Definitions
{
    using System;
    using System.Windows.Forms;

    public static class GridSizeEnumToStringConverter
    {
        private const char WIDTH_SEPARATOR = 'x';

        public static string GetStringFromEnum(GridSize gs)
        {
            switch (gs)
            {
                case GridSize.e10:
                    return "10 x 10";

                case GridSize.e20:
                    return "20 x 20";

                case GridSize.e50:
                    return "50 x 50";

                case GridSize.e100:
                    return "100 x 100";

                // Undefined values such as (GridSize)30 fall back to the "10 x 10" label.
                default:
                    return "10 x 10";
            }
        }
        public static string GetStringFromInt(int gs)
        {
            switch (gs)
            {
                case 10:
                    return "10 x 10";

                case 20:
                    return "20 x 20";

                case 50:
                    return "50 x 50";

                case 100:
                    return "100 x 100";

                // Other sizes keep their own number: 30 gives "30 x 30".
                default:
                    return gs.ToString() + " x " + gs.ToString();
            }
        }

        public static int GetIntFromString(string GridSizeAsString)
        {
            // Splits on a lowercase 'x' and parses the trimmed first part: "50 x 50" gives 50 and
            // "25" gives 25, while "50 X 50" or other non-numeric text makes Convert.ToInt32 throw
            // FormatException.
            string[] strs = GridSizeAsString.Split(WIDTH_SEPARATOR);
            if (strs.Length > 0)
            {
                return Convert.ToInt32(strs[0].Trim());
            }
            return (int)GridSize.e10;
        }



    }
}
