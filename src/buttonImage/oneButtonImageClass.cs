/*
 * Holds one button's mask bitmap, overlay images, bit mask, list index and selected and hover
 * flags for buttonImageViewClass, and answers pixel queries on them. Each pixel getter returns
 * Color.Transparent on any exception, so an unreadable point reads as alpha 0, a miss.
 */
using System;
using System.Drawing;

namespace buttonImage
{
    public class oneButtonImageClass
    {
        //パスしている場合
        private Image _passageImage;
        private Bitmap passageBmp;

        //セットされた場合
        private Image _selectImage;
        private Bitmap selectBmp;

        //マスク
        public UInt16 buttonMask { set; get; }
        /// <summary>
        /// Equal to this entry's index in buttonImages and to its ButtonData value.
        /// </summary>
        public int buttonNum { get; set; }

        //初期化
        public oneButtonImageClass()
        {
            selectFlag = false;
        }

        //マスクビットマップ
        public Bitmap maskBitmap { get; set; }

        public Color getMaskBitmapPixel(Point point)
        {
            Color colorPixel = new Color();

            try
            {
                // GetPixel throws for a point outside the bitmap, and a null maskBitmap throws
                // too; both end in the catch.
                colorPixel = maskBitmap.GetPixel(point.X, point.Y);
            }
            catch
            {
                //範囲外アウト
                colorPixel = Color.Transparent;
            }

            return colorPixel;
        }

        public Image passageImage
        {
            get
            {
                return _passageImage;
            }
            set
            {
                this._passageImage = value;
                if (value != null)
                {
                    // Keeps a Bitmap copy for getPassageImagePixel, while Paint draws the original
                    // Image. Setting null keeps the previous copy.
                    passageBmp = new Bitmap(value);
                }
            }
        }

     

        public Image selectImage
        {
            get
            {
                return _selectImage;
            }
            set
            {
                this._selectImage = value;
                if (value != null)
                {
                    // Same as passageImage: the copy serves getSelectImagePixel, and null leaves
                    // the old copy in place.
                    selectBmp = new Bitmap(value);
                }
            }
        }


        public Color getSelectImagePixel(Point point)
        {
            Color colorPixel = new Color();

            try
            {
                colorPixel = selectBmp.GetPixel(point.X, point.Y);
            }
            catch
            {
                //範囲外アウト
                colorPixel = Color.Transparent;
            }

            return colorPixel;
        }


        public Color getPassageImagePixel(Point point)
        {
            Color colorPixel = new Color();

            try
            {
                colorPixel = passageBmp.GetPixel(point.X, point.Y);
            }
            catch
            {
                //範囲外アウト
                colorPixel = Color.Transparent;
            }

            return colorPixel;
        }

        //フラグ
        public bool selectFlag { get; set; }
        /// <summary>
        /// selectFlag is the selected state and passageFlag the hover state. Both start false.
        /// </summary>
        public bool passageFlag { get; set; }



    }
}
