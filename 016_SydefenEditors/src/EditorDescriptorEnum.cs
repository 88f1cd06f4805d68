/*
 * Edits an enum property and shows each member by a label instead of its name. Initialize builds
 * TranslationTable from member to label and picks the editor: a combo box for plain enums, or a
 * popup with a checked list for enums marked with FlagsAttribute. DisplayValue turns an enum value
 * into label text, and ConvertValue turns label text back into an enum value. For flags,
 * QueryPopupHandler ticks the list from the current value and QueryResultValueHandler joins the
 * ticked labels into the text that ConvertValue parses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

using Sydefen.Definitions;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors
{
  /* Editor, um ein Property mit einen Wert einer Aufzählung zu füllen. Translation gibt ein optionales Array mit den englischen (Einsprachigen)
   * Bezeichnungen für die Aufzählungswerte an.
   *.Hier werden Aufzählungswerte auf de Anzeige übersetzt, weil die Konvierter, die man eigentlich zum übersetzen verwenden soll von XtraPropertyGrid nicht
   *.unterstützt verden. Normale TypeConverter kann man nicht oder nur sehr kompliziert einsetzen.
   * */

  public class EditorDescriptorEnum : EditorDescriptor
  {
    private string[] Translation = null;
    /// <summary>
    /// Maps each enum member to its display label; it is filled once in Initialize and cleared in
    /// Dispose.
    /// </summary>
    protected Hashtable TranslationTable;
    /// <summary>
    /// True when the enum type carries FlagsAttribute; it decides both the editor kind and how
    /// values are shown.
    /// </summary>
    private bool Flags;
    /// <summary>
    /// Created only for flags enums; both popup handlers read it and refill it.
    /// </summary>
    private CheckedListBoxControl checkedListBox = null;

    /*--------------------------------------------------------------------------------*/
    protected override object DisplayValue(object value)
    /*--------------------------------------------------------------------------------*/
    {
      // Text is taken to be label text already, such as the joined string from the flags popup,
      // and is shown unchanged.
      if (value is string)
      {
        return value;
      }

      if (!Flags)
      {
        if ((TranslationTable != null) && (value != null))
        {
          // Hashtable returns null for a value that isn't a key, such as an undefined numeric
          // value of the enum.
          return TranslationTable[value];
        }
      }
      else
      {
        string s = "";

        if (value is Enum)
        {
          Enum v = value as Enum;
          // Example: with members A=1, B=2 and C=4, a value of 5 gives mask 5, so the loop below
          // picks A and C and returns their two labels separated by a comma.
          int mask = Convert.ToInt32(v);

          foreach (Enum en in Enum.GetValues(PropertyType))
          {
            // A member is listed when it shares any bit with the mask, so a zero-valued member
            // never appears and a combined member appears as soon as any of its bits is set.
            if ((mask & Convert.ToInt32(en)) != 0)
            {
              if (s != "")
              {
                s = s + ", ";
              }
              s = s + TranslationTable[en];
            }
          }
        }
        return s;
      }
      return value;
    }
    /*--------------------------------------------------------------------------------*/


    /*--------------------------------------------------------------------------------*/
    protected override object ConvertValue(object value)
    /*--------------------------------------------------------------------------------*/
    {
      if (value == null)
      {
        return null;
      }

      // Enum values and other non-string input pass straight through; text is returned unchanged
      // when there is no table.
      if (!(value is string))
      {
        return value;
      }

      if (TranslationTable != null)
      {
        string s = (string)value;
        ArrayList vt = new ArrayList();

        /*.Es müssen die Längsten zuerst gesucht werden, damit nicht ein Teil eines längeren gesucht wird und da diese Übersetzung nicht klappt.
         *. Bsp.: Feiertag <> gesetzlicher Feiertag. Wenn zuerst Feiertag ersetzt wird, klappt dann gesetzlicher Feiertag nicht mehr, da der Header
         *. schon durch Stax ersetzt wurde. Da diese Ersetzung aber am ende wieder zurück ersetzt wird, kommt dann Stax Feiertag raus.
         *.*/
        foreach (Enum en in Enum.GetValues(PropertyType))
        {
          // Insertion sort by label length, longest first: the new member goes before the first
          // entry whose label is not longer than its own. Example: labels of length 3, 9 and 5 end
          // up in the order 9, 5, 3.
          int pos = 0;
          while ((pos < vt.Count) && ((string)TranslationTable[vt[pos]]).Length > ((string)TranslationTable[en]).Length)
          {
            pos++;
          }

          if (pos >= vt.Count)
          {
            vt.Add(en);
          }
          else
          {
            vt.Insert(pos, en);
          }
        }

        // Each label is replaced by its member name, so text such as "label1, label2" becomes
        // "Name1, Name2", which Enum.Parse accepts for both single and combined values.
        foreach (Enum en in vt)
        {
          s = s.Replace((string)TranslationTable[en], en.ToString());
        }

        try
        {
          value = Enum.Parse(PropertyType, s);
        }
        catch (Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
          // Text that doesn't parse falls back to the enum's zero value, so no string is left in
          // place.
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }


    /*--------------------------------------------------------------------------------*/
    protected override void Initialize(Type AType, object value, object data)
    /*--------------------------------------------------------------------------------*/
    {
      base.Initialize(AType, value, data);

      Flags = Attribute.GetCustomAttribute(AType, typeof(FlagsAttribute)) != null;

      ImmediateChange = true;
      SystemEditorPriority = true;
      CreateMultipleTimes = true;
      // Labels come from the data argument when it is a string array; otherwise the member names
      // serve as their own labels.
      Translation = data as string[];
      if (Translation == null)
      {
        Translation = Enum.GetNames(AType);
      }
      TranslationTable = new Hashtable();
      int i = 0;

      // Labels pair with members by position in Enum.GetValues order, and if the array is shorter
      // the remaining members fall back to their names. Example: three members and two labels give
      // the third member its name.
      foreach (Enum en in Enum.GetValues(AType))
      {
        if (i < Translation.Length)
        {
          TranslationTable[en] = Translation[i];
        }
        else
        {
          TranslationTable[en] = Enum.GetName(AType, en);
        }
        ++i;
      }

      if (Flags == false)
      {
        // For plain enums this is a drop-down whose text cannot be typed, so the user can only
        // pick one of the labels.
        RepositoryItemComboBox ed = new RepositoryItemComboBox {TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor};

        if (Translation != null)
        {
          ed.Items.AddRange(Translation);
        }
        else
        {
          ed.Items.AddRange(Enum.GetNames(value.GetType()));
        }

        ed.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        ed.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        ed.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        ed.Buttons[0].Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;

        Editor = ed;
      }
      else
      {
        // For flags enums the default buttons are swapped for a single drop-down button that opens
        // a popup filled by the checked list.
        RepositoryItemPopupContainerEdit ed = new RepositoryItemPopupContainerEdit();

        ed.Buttons.Clear();
        ed.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
        ed.QueryPopUp += QueryPopupHandler;
        ed.QueryResultValue += QueryResultValueHandler;

        PopupContainerControl c = new PopupContainerControl();

        checkedListBox = new CheckedListBoxControl();
        checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
        checkedListBox.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
        c.Controls.Add(checkedListBox);
        ed.PopupControl = c;

        Editor = ed;
      }

      // Both editor kinds report changes through the same handler, which posts to the container
      // only while ImmediateChange is set.
      Editor.EditValueChanged += new EventHandler(EditValueChanged);
    }

    /*--------------------------------------------------------------------------------*/
    private void EditValueChanged(object sender, EventArgs e)
    /*--------------------------------------------------------------------------------*/
    {
      try
      {

        if (EditorContainer != null)
        {
          if (ImmediateChange)
          {
            EditorContainer.PostEditor();
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Warning(ex.ToString());
      }
    }


    /*--------------------------------------------------------------------------------*/
    public void QueryResultValueHandler(object Sender, QueryResultValueEventArgs e)
    /*--------------------------------------------------------------------------------*/
    {
      // Builds the same comma-separated label text that DisplayValue shows, in list order; with
      // nothing ticked the result is an empty string.
      string s = "";
      foreach (CheckedListBoxItem c in checkedListBox.CheckedItems)
      {
        if (s != "")
        {
          s += ", ";
        }
        s += (string)c.Value;
      }
      e.Value = s;
    }

    /*--------------------------------------------------------------------------------*/
    public void QueryPopupHandler(object ASender, CancelEventArgs e)
    /*--------------------------------------------------------------------------------*/
    {
      if (ASender is BaseEdit)
      {
        object v = (ASender as BaseEdit).EditValue;

        int mask = 0;
        // Label text, as produced by QueryResultValueHandler, is converted back to an enum so that
        // its bits can be read.
        if (v is string)
        {
          v = ConvertValue(v);
        }

        if (v is Enum)
        {
          mask = Convert.ToInt32(v);
        }
        // The list is rebuilt each time the popup opens, so it always reflects the editor's
        // current value.
        checkedListBox.Items.Clear();

        foreach (Enum en in Enum.GetValues(PropertyType))
        {
          // Zero-valued members are skipped because they have no bit to tick.
          if (Convert.ToInt32(en) != 0)
          {
            checkedListBox.Items.Add(new CheckedListBoxItem(TranslationTable[en], ((mask & Convert.ToInt32(en)) != 0)));
          }
        }

        // Lets the popup open; a sender that isn't a BaseEdit leaves both the list and the flag
        // untouched.
        e.Cancel = false;
      }
    }
    /*--------------------------------------------------------------------------------*/


    /*--------------------------------------------------------------------------------*/
    public override void Dispose()
    /*--------------------------------------------------------------------------------*/
    {
      if (Editor != null)
      {
        if (Editor is RepositoryItemPopupContainerEdit)
        {
          RepositoryItemPopupContainerEdit ed = Editor as RepositoryItemPopupContainerEdit;
          // The popup handlers and the popup control exist only for flags enums, so only that
          // editor kind needs this extra cleanup.
          ed.QueryPopUp -= QueryPopupHandler;
          ed.QueryResultValue -= QueryResultValueHandler;
          if (ed.PopupControl != null)
          {
            ed.PopupControl.Dispose();
            ed.PopupControl = null;
          }
          ed.Dispose();
          ed = null;
        }
        Editor.EditValueChanged -= new EventHandler(EditValueChanged);
      }

      if (TranslationTable != null)
      {
        TranslationTable.Clear();
        TranslationTable = null;
      }
      base.Dispose();
    }
  }
}
