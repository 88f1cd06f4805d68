/*
 * Describes one selectable page by ID and display name, with equality and hashing based on PageID
 * alone, so entries with the same ID but different names match in lookups and collections.
 */
using System;
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.ViewModelVisible.SwitchPageComboBox
{
    public class PageInfoViewModel : IEquatable<PageInfoViewModel>
    {
        public PPCID PageID { get; set; }

        public String DisplayName { get; set; }

        public override int GetHashCode()
        {
            return PageID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PageInfoViewModel)) return false;
            return Equals((PageInfoViewModel)obj);
        }

        public bool Equals(PageInfoViewModel other)
        {
            return PageID == other.PageID;
        }
    }
}
