/*
 * Records a used puzzle by its size, rating and solution ID, and raises DataChanged whenever any
 * of these four values is set. Equality compares the same four values either with another
 * UsedPuzzle or directly with a CrossSumsSolution, where SolutionID is matched against the
 * solution's ID.
 */
using System;


namespace CrossSums.SaveData {
    public class UsedPuzzle : Storage.ISavable {
        /// <summary>
        /// Raised with null event args on every property set, even when the new value equals the
        /// old one.
        /// </summary>
        public event EventHandler DataChanged;

        private int _Width;
        public int Width {
            get{
                return this._Width;
            }
            set {
                this._Width = value;

                if (DataChanged != null) {
                    DataChanged(this, null);
                }
            }
        }

        private int _Height;
        public int Height {
            get {
                return this._Height;
            }
            set {
                this._Height = value;

                if (DataChanged != null) {
                    DataChanged(this, null);
                }
            }
        }

        private int _Rating;
        public int Rating {
            get {
                return this._Rating;
            }
            set {
                this._Rating = value;

                if (DataChanged != null) {
                    DataChanged(this, null);
                }
            }
        }

        private int _SolutionID;
        public int SolutionID {
            get {
                return this._SolutionID;
            }
            set {
                this._SolutionID = value;

                if (DataChanged != null) {
                    DataChanged(this, null);
                }
            }
        }

        
        
        /// <summary>
        /// Example: a UsedPuzzle with Width 9, Height 9, Rating 3 and SolutionID 42 equals a
        /// CrossSumsSolution with ID 42 and the same size and rating.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is UsedPuzzle) {
                UsedPuzzle result = obj as UsedPuzzle;
                if (this.Rating == result.Rating && this.SolutionID == result.SolutionID && this.Width == result.Width && this.Height == result.Height)
                    return true;
                return false;
            }
            else if (obj is CrossSumsSolution) {
                CrossSumsSolution result = obj as CrossSumsSolution;
                if (this.Rating == result.Rating && this._SolutionID == result.ID && this.Width == result.Width && this.Height == result.Height)
                    return true;
                return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Combines the same four values that Equals compares, so equal UsedPuzzles get the same
        /// hash. Because the setters are public, changing any of these values changes the hash.
        /// </summary>
        public override int GetHashCode() {
            return HashCode.Combine(Rating, SolutionID, Width, Height);
        }
    }
}
