/*
 * Fills a batch-history list from many database batch records while bound views see a single
 * change. AddRange wraps each record with DaliBatchHistoryModel.Import and holds back the per-item
 * notifications through the flag checked in OnCollectionChanged, then raises one Reset.
 */
using Sydefen.Definitions.Dali;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Sydefen.ComponentProvider.ViewModelVisible.DaliManager
{
	public class RangeBatchHistoryModelCollection : ObservableCollection<DaliBatchHistoryModel>
	{
		private bool _suppressNotifications = false;
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (!_suppressNotifications)
				base.OnCollectionChanged(e);
		}
		public void AddRange(IEnumerable<DaliDbBatchRecord> list)
		{
			// A null list returns without any event; an empty list still raises the Reset.
			if (list == null)
				return;

			_suppressNotifications = true;

			foreach (DaliDbBatchRecord record in list)
				Add(DaliBatchHistoryModel.Import(record));

			_suppressNotifications = false;
			// The event reports a reset so bound views reload the whole collection once.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
	}
}
