using System;

namespace Sydefen.CYTEZA.ETS4
{
    public class ETS4TypeParser
    {
        public ETS4TypeParser()
        { 
        
        }

        /// <summary>
        /// Splits a space-separated type string such as "DPT 1.xxx" or "DPST-6-0" into main type
        /// and subtype. Any piece that contains neither "DPT" nor "DPST" (other than the number
        /// after a lone "DPT") throws, so a string with extra words fails. Stops once two pieces
        /// have been parsed; sSubType is left untouched when only a DPT piece is found.
        /// </summary>
        public static void GetETS4TypeSubtype(string sETS4Type, ref string sType, ref string sSubType)
        {
            // Werte:
            // DPT 1.xxx
            // DPST-6-0 
            string[] pieces = sETS4Type.Split(' ');
            int iCount = 0;
            bool bNumberFollows = false;
            foreach (var piece in pieces)
            {
                int iIndex = piece.IndexOf("DPT");
                if (iIndex != -1)
                {
                    // Skips the first four characters of the piece, so "DPT-1" gives "1"; a piece
                    // of exactly "DPT" takes the main number from the next piece, so "DPT 1.xxx"
                    // gives "1".
                    if (piece.Length > 4)
                        sType = piece.Substring(4, piece.Length - 4);
                    else
                        bNumberFollows = true;
                    iCount++;
                }
                else if (bNumberFollows)
                {
                    sType = piece.Split('.')[0];
                    bNumberFollows = false;
                }
                else
                {
                    iIndex = piece.IndexOf("DPST");
                    if (iIndex != -1)
                    {
                        int iStart = piece.IndexOf('-');
                        int iEnd = piece.LastIndexOf('-');
                        // Takes the text between the first and last dash, so "DPST-6-0" gives type
                        // "6" and subtype "0".
                        sType = piece.Substring(iStart + 1, iEnd - iStart - 1);
                        sSubType = piece.Substring(iEnd + 1, piece.Length - iEnd - 1);
                        iCount++;
                    }
                    else
                    {
                        Definitions.SimpleTrace.Error("Unrecognized Datatype.");
                        throw new Exception("Unrecognized Datatype.");                        
                    }
                } 
                if (iCount > 1)
                    break;
            }
        }
    }
}
