/*
 * Fills the test list from many database records while bound views see one change. Each record
 * becomes a DaliTestModel through the record-only Import, so items carry record data and no
 * channel. OnCollectionChanged drops the events while the flag is set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Sydefen.Definitions.Dali;

namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
	public class RangeDaliTestModelColllection : ObservableCollection<DaliTestModel>
	{
		private bool _suppressNotifications = false;
		/// <summary>
		/// Plain values held for callers; AddRange does not change them.
		/// </summary>
		public long FirstId {get; set; }
		public long LastId {get; set; }
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (!_suppressNotifications)
				base.OnCollectionChanged(e);
		}
		public void AddRange(IEnumerable<DaliDBRecord> list)
		{
			// A null list returns without any event; an empty list still raises the Reset.
			if (list == null)
				return;

			_suppressNotifications = true;

			foreach (DaliDBRecord record in list)
				Add(DaliTestModel.Import(record));

			_suppressNotifications = false;
			// A single Reset event tells bound views to reload the whole collection.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
