/*
 * Picks a unique channel name for the focused row of a tree list. GenerateChannelName keeps the
 * typed name or, when it is empty, takes the first free base name plus a formatted counter. It
 * then appends counters until no other top-level row and no entry of UnallowedNames clashes.
 */
namespace Sydefen.Editors
{
  using System;
  using DevExpress.XtraEditors;
  using DevExpress.XtraTreeList;
  using DevExpress.XtraTreeList.Nodes;
  using Definitions.Common;

  public class EditorUtils
  {
    public static string GenerateChannelName(
              TreeList tl, int nNameColumnIndex, string sInputtedName, string sBaseInOutputName, StringList UnallowedNames,
              string sNumberFormatString = "000")//for INPUTS: "00", for outputs:"000"
    {
      string sBaseName;

      //overtake inputted
      sBaseName = sInputtedName;

      // Only an empty string triggers generation, not null.
      if (sBaseName == string.Empty)
      {
        sBaseName = GetNextChannelName(tl, nNameColumnIndex, sBaseInOutputName, sNumberFormatString);
      }

      //avoid duplicates
      int nDublicatedCountingStart = 1;
      // Digits accumulate: if "Out" and "Out1" are taken, the next try is "Out12", not "Out2".
      while (IsNameAlreadyUsed(tl, nNameColumnIndex, sBaseName, UnallowedNames))
      {
        sBaseName += nDublicatedCountingStart.ToString();

        nDublicatedCountingStart++;
      }

      return sBaseName;
    }

    private static string GetNextChannelName(
      TreeList tl, int nNameColumnIndex, string sBaseInOutputName, string sNumberFormatString)
    {
      string sNextName;

      sNextName = sBaseInOutputName + 1.ToString(sNumberFormatString);

      if (tl.Nodes.Count > 0)
      {
        int nCount = 1;
        bool b_found = true;

        // Tries counters from 1 and keeps the first one that no row shows, case-insensitively,
        // which fills gaps: rows "In02" and "In03" with format "00" give "In01". Only top-level
        // nodes are checked, and here the focused row counts too.
        while (b_found)
        {
          string sTestName = sBaseInOutputName + nCount.ToString(sNumberFormatString);

          bool b_result = false;

          for (int i = 0; i < tl.Nodes.Count; i++)
          {
            string sExistingName = tl.Nodes[i].GetDisplayText(nNameColumnIndex);

            if (sTestName.ToLower() == sExistingName.ToLower())
            {
              b_result = true;
              break;
            }
          }

          if (!b_result)
          {
            sNextName = sBaseInOutputName + nCount.ToString(sNumberFormatString);
            break;
          }

          nCount++;
        }
      }

      return sNextName;
    }

    private static bool IsNameAlreadyUsed(TreeList tl, int nNameColumnIndex, string sName, StringList UnallowedNames)
    {
      bool b_result = false;

      for (int i = 0; i < tl.Nodes.Count; i++)
      {
        // Skipping the focused row lets a row keep its own name.
        if (tl.FocusedNode != tl.Nodes[i])
        {
          TreeListNode node = tl.Nodes[i];

          string sExistingName = (string)node.GetValue(nNameColumnIndex);

          if (sExistingName.ToLower() == sName.ToLower())
          {
            b_result = true;
            break;
          }
        }
      }

      if (b_result == false)
      {
        b_result = UnallowedNames.Contains(sName);
      }

      return b_result;
    }
  }
}
