/*
 * Holds a Rhino bounding box and four image file paths (top, side, front, back) as a serializable
 * value object. The default and box-only constructors set every path to an empty string. The full
 * constructor stores the given paths and then tests each one by opening it as a Bitmap, so an
 * existing file that is not a readable image makes construction throw.
 */
using System;
using System.Drawing;
using Rhino.Geometry;

namespace Alsatia.Kernel.Objects
{
    [Serializable]
    public class BluePrintParameters
    {
        #region Fields

        /// <summary>
        /// These fields back the public properties; the path fields can hold null when null is
        /// passed to the full constructor or to a setter.
        /// </summary>
        private BoundingBox _mBoundingBox;
        private string _imageFileTop;
        private string _imageFileSide;
        private string _imageFileFront;
        private string _imageFileBack;

        #endregion

        #region Constructors

        public BluePrintParameters()
        {
            _imageFileTop = string.Empty;
            _imageFileSide = string.Empty;
            _imageFileFront = string.Empty;
            _imageFileBack = string.Empty;
            // Starts from Rhino's empty box until a caller assigns one through BoundingBox.
            _mBoundingBox = Rhino.Geometry.BoundingBox.Empty;
        }

        public BluePrintParameters(BoundingBox boundingBox)
        {
            _imageFileTop = string.Empty;
            _imageFileSide = string.Empty;
            _imageFileFront = string.Empty;
            _imageFileBack = string.Empty;
            _mBoundingBox = boundingBox;
        }

        public BluePrintParameters(BoundingBox boundingBox, string top, string side, string front, string rear)
        {
            _imageFileTop = top;
            _imageFileSide = side;
            _imageFileFront = front;
            _imageFileBack = rear;
            _mBoundingBox = boundingBox;
            // Runs after every field is assigned, since CheckImages reads the path fields; null or
            // empty paths pass because IsNullOrEmpty skips them.
            CheckImages();
        }
        #endregion
        #region Properties

        public BoundingBox BoundingBox
        {
            get { return _mBoundingBox; }
            set { _mBoundingBox = value; }
        }


        /// <summary>
        /// Unlike the full constructor, this setter and the other three store the path without
        /// running CheckImages.
        /// </summary>
        public string ImageFileTop
        {
            get { return _imageFileTop; }
            set
            {
                _imageFileTop = value;

            }
        }

        public string ImageFileSide
        {
            get { return _imageFileSide; }
            set
            {
                _imageFileSide = value;

            }
        }

        public string ImageFileFront
        {
            get { return _imageFileFront; }
            set
            {
                _imageFileFront = value;

            }
        }

        public string ImageFileBack
        {
            get { return _imageFileBack; }
            set
            {
                _imageFileBack = value;

            }
        }

        #endregion

        /// <summary>
        /// Opens each non-empty path that exists on disk as a Bitmap and disposes it at once;
        /// missing files are skipped, while an unreadable image throws from the Bitmap constructor.
        /// No field is changed and no result is kept.
        /// </summary>
        private void CheckImages()
        {
            if (!string.IsNullOrEmpty(_imageFileTop))
            {
                if (System.IO.File.Exists(_imageFileTop))
                {
                    var img = new Bitmap(_imageFileTop);
                    img.Dispose();
                }
            }
            if (!string.IsNullOrEmpty(_imageFileSide) && System.IO.File.Exists(_imageFileSide))
            {
                var img = new Bitmap(_imageFileSide);
                img.Dispose();
            }

            if (!string.IsNullOrEmpty(_imageFileFront) && System.IO.File.Exists(_imageFileFront))
            {
                var img = new Bitmap(_imageFileFront);
                img.Dispose();
            }
            if (!string.IsNullOrEmpty(_imageFileBack))
            {
                if (System.IO.File.Exists(_imageFileBack))
                {
                    var img = new Bitmap(_imageFileBack);
                    img.Dispose();
                }
            }
        }
    }
}
