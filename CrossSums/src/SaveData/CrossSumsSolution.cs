using System;
using Storage;

namespace CrossSums.SaveData
{
    public class CrossSumsSolution : ISavable
    {
        private int _ID;
        private int _Width;
        private int _Height;
        private int _Rating;
        private string _Grid;

        /// <summary>
        /// If there is any data in the object, run the changed event
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Unique ID for this puzzle belonging particular to its rating and size
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Width of the solutions
        /// </summary>
        public int Width
        {
            get { return _Width; }
            set
            {
                _Width = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Height of the solutions
        /// </summary>
        public int Height
        {
            get { return _Height; }
            set
            {
                _Height = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// Rating of this solution
        /// </summary>
        public int Rating
        {
            get { return _Rating; }
            set
            {
                _Rating = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

        /// <summary>
        /// The string of characters that defines the board
        /// </summary>
        public string Grid
        {
            get { return _Grid; }
            set
            {
                _Grid = value;
                if (DataChanged != null)
                    DataChanged(this, null);
            }
        }

         public override bool Equals(object obj)
        {
            if (obj is UsedPuzzle)
            {
                UsedPuzzle p = obj as UsedPuzzle;

                if (this.Rating == p.Rating && this.ID == p.SolutionID && this.Width == p.Width && this.Height == p.Height)
                    return true;
                else
                    return false;
            }
            else if (obj is CrossSumsSolution)
            {
                CrossSumsSolution p = obj as CrossSumsSolution;

                if (this.Rating == p.Rating && this.ID == p.ID && this.Width == p.Width && this.Height == p.Height)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Rating, ID, Width, Height);
        }
    }
}
