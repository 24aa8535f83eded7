/*
 * Holds the file name, name, size, location and an optional background color for one image to be
 * drawn. It has no logic of its own, and all values are read and written through plain properties.
 * UseBackColor is a separate flag stored next to BackColor.
 */
using System.Drawing;

namespace MarketManager.BaseTypes
{
    public class PrintImage
    {
        #region Data Members

        /// <summary>
        /// The file name and name start as empty strings, not null, so reading them before they are
        /// set does not return null.
        /// </summary>
        private string fileName = "";
        /// <summary>
        /// The size and location both start at 0,0 until they are assigned.
        /// </summary>
        private Size size = new Size(0, 0);
        private Color backColor;
        /// <summary>
        /// The flag starts false and is not changed when BackColor is set, so a caller that wants
        /// the color used must set both values.
        /// </summary>
        private bool useBackColor = false;
        private Point location = new Point(0, 0);
        private string name = "";
        
        #endregion Data Members

        #region Constructors

        /// <summary>
        /// Creates an instance with only the field defaults; every value is set afterwards through
        /// the properties.
        /// </summary>
        public PrintImage()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The setter stores any string, including null or a path that does not exist, without
        /// checking it.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        /// <summary>
        /// Size of the image to be drawn
        /// </summary>
        public Size Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        /// <summary>
        /// Background color of the image to be drawn
        /// </summary>
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        /// <summary>
        /// Determines if the BackColor property must be used
        /// </summary>
        public bool UseBackColor
        {
            get
            {
                return useBackColor;
            }
            set
            {
                useBackColor = value;
            }
        }

        public Point Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        
        #endregion Properties
    }
}
