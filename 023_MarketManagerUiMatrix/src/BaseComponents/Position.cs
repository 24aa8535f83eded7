/*
 * A one-dimensional extent in points: a begin and a size, with the end kept equal to begin plus
 * size.
 */
namespace MarketManager.Ui.Matrix.BaseComponents
{   
    public class Position
    {  
        #region private variables

        private int begin = 0;
        private int end = 0;
        private int sizeInPoints = 0;

        #endregion private variables

        #region constric

        public Position(int begin, int sizeInPoints)
        {
            this.sizeInPoints = sizeInPoints;
            this.begin = begin;
            CalculatePosition();

        }
        
        #endregion 

        #region attribute

        internal int SizeInPoints
        {
            get
            {
                return sizeInPoints;
            }
            set
            {
                sizeInPoints = value;
                CalculatePosition();
            }
        }

        internal int Begin
        {
            get
            {
                return begin;
            }
            set
            {
                begin = value;
                CalculatePosition();
            }
        }

        internal int End
        {
            get
            {
                return end;
            }
        }
        #endregion

        #region interface
        /// <summary>
        /// Runs after every change to begin or size so End stays current; begin 40 and size 25 give
        /// end 65, and size 0 makes the end equal the begin.
        /// </summary>
        internal void CalculatePosition()
        {
            end = begin + sizeInPoints; 
        }

        #endregion


    }
}
