using System;
using System.Linq;
using System.Text;
using Storage;
using System.Xml.Serialization;

namespace CrossSums.SaveData
{
    // <summary>
    // File save class for player progress in CrossSums
    // Includes all information necessary to restart a board unfinished
    // </summary>
    public class CrossSumsSave : ISavable
    {
        public event EventHandler DataChanged;

        // Partial Fill Layout Width
        private Int32 _Width;
        public Int32 Width
        {
            get { return _Width; }
            set 
            { 
                _Width = value;
                if (DataChanged != null)
                {
                    DataChanged(this, null);
                }
            }
        }

        // Partial Fill Layout Height
        private Int32 _Height;
        public Int32 Height
        {
            get { return _Height; }
            set 
            { 
                _Height = value;
                if (DataChanged != null)
                {
                    DataChanged(this, null);
                }
            }
        }

        // Rating of Game Board (level of difficulty)
        private Int32 _Rating;
        public Int32 Rating
        {
            get { return _Rating; }
            set 
            { 
                _Rating = value;
                if (DataChanged != null)
                {
                    DataChanged(this, null);
                }
            }
        }

        // Solution ID of saved Game Board
        // If 0, the board type is (random/marathon) and is not savable fully
        private Int32 _SolutionID;
        public Int32 SolutionID
        {
            get { return _SolutionID; }
            set 
            { 
                _SolutionID = value;
                if (DataChanged != null)
                {
                    DataChanged(this, null);
                }
            }
        }

        // Partial State of Board
        //   1-9 == Values in board
        //   marked board positions (letter of entered Value)
        //   empty positions are '.'
        private String _Grid;
        public String Grid
        {
            get { return _Grid; }
            set 
            { 
                _Grid = value;
                if (DataChanged != null)
                {
                    DataChanged(this, null);
                }
            }
        }

        // Resets the Grid to the correct length filled with dots.  
        public void ClearGrid()
        {
            StringBuilder gridString = new StringBuilder(this.Width * this.Height);
            for (int cell = 0; cell < this.Width * this.Height; cell++)
            {
                gridString.Append(".");
            }
            this.Grid = gridString.ToString();
        }
    }
}
