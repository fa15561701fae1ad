/*
 * Serializes every change to an ObservableCollection by locking in the five overrides that Add,
 * Insert, Remove, RemoveAt, the indexer, Move and Clear all pass through, so no two threads run a
 * change at once.
 */
using System.Collections.ObjectModel;

namespace HotFolderPrint.Commons
{
    /// <summary>
    /// An ObservableCollection that may be changed from any thread: every insert, removal, set,
    /// move and clear runs under one lock.
    /// </summary>
    public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// A private lock per collection, so changes to separate collections never block each
        /// other.
        /// </summary>
        private readonly object m_lock = new object();

        protected override void InsertItem(int index, T item)
        {
            lock (m_lock)
            {
                // The base call raises CollectionChanged inside the lock, so handlers run on the
                // changing thread while it is held.
                base.InsertItem(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            lock (m_lock)
            {
                base.RemoveItem(index);
            }
        }

        protected override void SetItem(int index, T item)
        {
            lock (m_lock)
            {
                base.SetItem(index, item);
            }
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            lock (m_lock)
            {
                base.MoveItem(oldIndex, newIndex);
            }
        }

        protected override void ClearItems()
        {
            lock (m_lock)
            {
                base.ClearItems();
            }
        }
    }
}
