using System;
using System.Collections.ObjectModel;
using Storage;

namespace CrossSums.SaveData
{
    public class SolutionCollection : System.Collections.ObjectModel.Collection<CrossSumsSolution>, ISavable
    {
        /// <summary>
        /// If there is any data in the object, run the changed event
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Removes all elements from the Collection
        /// </summary>
        protected override void ClearItems()
        {
            if (this.Count > 0)
            {
                base.ClearItems();
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Inserts an item into the collection
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void InsertItem(int index, CrossSumsSolution item)
        {
            base.InsertItem(index, item);
            if (DataChanged != null)
                DataChanged(this, null);
        }

        /// <summary>
        /// Removes a given item from the collecion
        /// </summary>
        /// <param name="index"></param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (DataChanged != null)
                DataChanged(this, null);
        }

        /// <summary>
        /// Replaces an existing item in the collection
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        protected override void SetItem(int index, CrossSumsSolution item)
        {
            base.SetItem(index, item);
            if (DataChanged != null)
                DataChanged(this, null);
        }
    }
}
