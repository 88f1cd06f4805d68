using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.NestedList
{
    /// <summary>
    /// A text shown for a value: a switch text control that shows texts from its list shows the
    /// text whose Index is the value received.
    /// </summary>
    [Serializable]
    public class IndexedText
    {
        public int Index { get; set; }
        public string Text { get; set; } = string.Empty;

        public override string ToString()
        {
            return Index + ": " + Text;
        }
    }

    /// <summary>
    /// The texts of a switch text control, by value.
    /// </summary>
    [Serializable]
    public class IndexedTextList : List<IndexedText>
    {
        /// <summary>
        /// A copy with copies of the texts.
        /// </summary>
        public IndexedTextList Clone()
        {
            IndexedTextList copy = new IndexedTextList();
            foreach (IndexedText text in this)
            {
                copy.Add(new IndexedText { Index = text.Index, Text = text.Text });
            }
            return copy;
        }
    }
}
