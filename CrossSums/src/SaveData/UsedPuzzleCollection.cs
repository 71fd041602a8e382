/*
 * Holds used puzzles and raises DataChanged after every insert, removal, replacement or clear of a
 * non-empty list. It does not subscribe to the items' own DataChanged events, so editing a puzzle
 * already in the list raises nothing here.
 */
using System;
using System.Collections.ObjectModel;


namespace CrossSums.SaveData {
    public class UsedPuzzleCollection : Collection<UsedPuzzle>, Storage.ISavable {
        public event EventHandler DataChanged;

        protected override void ClearItems() {
            // Clearing an empty collection raises no event.
            if (this.Count > 0) {
                base.ClearItems();

                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        protected override void InsertItem(int index, UsedPuzzle item) {
            // Raised after the base change, so handlers see the updated contents.
            base.InsertItem(index, item);

            if (DataChanged != null)
                DataChanged(this, null);
        }

        protected override void RemoveItem(int index) {
            base.RemoveItem(index);

            if (DataChanged != null)
                DataChanged(this, null);
        }

        protected override void SetItem(int index, UsedPuzzle item) {
            base.SetItem(index, item);

            if (DataChanged != null)
                DataChanged(this, null);
        }
    }
}
