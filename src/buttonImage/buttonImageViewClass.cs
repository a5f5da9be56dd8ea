/*
 * Shows a panel picture with 23 clickable overlay regions and keeps a selected state and a hover
 * state for each region. initButtonImage loads the base picture into Image. For each button it
 * also loads a mask bitmap, a hover image and a selected image, and sets a bit mask and an index
 * that matches its list position and the ButtonData order. The mouse handlers test the cursor
 * against each mask's alpha, update the flags according to mouseEnable, raise ButtonClick on a hit
 * and invalidate. Paint then layers the overlays and the lamp over the base picture. Callers can
 * also read and write the 20 normal buttons as one 16-bit value through getButtonData and
 * setButtonData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace buttonImage
{
    /// <summary>
    /// Derives from PictureBox, so the base picture sits in Image while every overlay is drawn over
    /// it by the Paint handler.
    /// </summary>
    public class buttonImageViewClass:PictureBox
    {

        /// <summary>
        /// Count of entries in buttonImages. getButtonData reads the first buttonCount - 3 of them,
        /// so the last three (SP1, SP2, power) are never part of the mask.
        /// </summary>
        private const int buttonCount = 23;

        /// <summary>
        /// Values follow the order of buttonImages, so (int)value indexes the list directly and a
        /// stored buttonNum casts back to its member. Entries 0 to 19 are the normal buttons and 20
        /// to 22 are the SP and power entries.
        /// </summary>
        public enum ButtonData
        {
            UpButton,
            RightButton,
            DownButton,
            LeftButton,
            UpLeftButton,
            UpRightButton,
            DownRightButton,
            DownLeftButton,
            TriangleButton,
            CircleButton,
            BatuButton,
            SquareButton,
            TriangleSquareButton,
            TriangleCircleButton,
            BatuCircleButton,
            BatuSquareButton,
            S1Button,
            S2Button,
            S3Button,
            S4Button,
            SP1Button,
            SP2Button,
            PowerButton
        }

        //リストコレクション
        private List<oneButtonImageClass> buttonImages;      

        private oneButtonImageClass l1Button = new oneButtonImageClass();
        private oneButtonImageClass l2Button = new oneButtonImageClass();
        private oneButtonImageClass l3Button = new oneButtonImageClass();
        private oneButtonImageClass l4Button = new oneButtonImageClass();
        private oneButtonImageClass l5Button = new oneButtonImageClass();
        private oneButtonImageClass l6Button = new oneButtonImageClass();
        private oneButtonImageClass l7Button = new oneButtonImageClass();
        private oneButtonImageClass l8Button = new oneButtonImageClass();

        private oneButtonImageClass r1Button = new oneButtonImageClass();
        private oneButtonImageClass r2Button = new oneButtonImageClass();
        private oneButtonImageClass r3Button = new oneButtonImageClass();
        private oneButtonImageClass r4Button = new oneButtonImageClass();
        private oneButtonImageClass r5Button = new oneButtonImageClass();
        private oneButtonImageClass r6Button = new oneButtonImageClass();
        private oneButtonImageClass r7Button = new oneButtonImageClass();
        private oneButtonImageClass r8Button = new oneButtonImageClass();

        private oneButtonImageClass s1Button = new oneButtonImageClass();
        private oneButtonImageClass s2Button = new oneButtonImageClass();
        private oneButtonImageClass s3Button = new oneButtonImageClass();
        private oneButtonImageClass s4Button = new oneButtonImageClass();

        /// <summary>
        /// initButtonImage replaces sp1Button, sp2Button and powerButton with the instances it adds
        /// to buttonImages. The mouse handlers compare list entries to these three fields by
        /// reference to leave them out of normal-button handling.
        /// </summary>
        private oneButtonImageClass sp1Button = new oneButtonImageClass();
        private oneButtonImageClass sp2Button = new oneButtonImageClass();

        private oneButtonImageClass powerButton = new oneButtonImageClass();

        /// <summary>
        /// Chooses which entries react to the mouse. The handlers have cases for ALL, PowerOnly and
        /// NormalOnly, the mouseEnable setter detaches the handlers for NONE, and SPOnly matches no
        /// case.
        /// </summary>
        public enum MouseEnableFlag
        {
            NONE,
            PowerOnly,
            SPOnly,
            NormalOnly,
            ALL
        }

        // 電源ランプフラグ
        private bool _powerLampFlag = false;

        public buttonImageViewClass() 
        {
            this.BackgroundImageChanged += new System.EventHandler(this.buttonImageViewClass_BackgroundImageChanged);

            // _mouseEnable still holds its default NONE here, so the mouse handlers get attached
            // only when the mouseEnable setter is later given another value.
            if (mouseEnable != MouseEnableFlag.NONE)
            {
                this.MouseMove += new MouseEventHandler(this.buttonImageViewClass_MouseMove);
                this.MouseClick += new MouseEventHandler(this.buttonImageViewClass_MouseClick);
            }

            this.BackColor = Color.Transparent;

            this.Paint += new PaintEventHandler(this.buttonImageViewClass_Paint);


            //電源ランプ色を設定
            this.powerLampSize = 15;
            this.powerLampColor = Color.FromArgb(100, 130, 255);
            this.powerLampPoint = new Point(200, 160);

            // Must run before the first paint, because the Paint handler walks buttonImages on
            // every repaint.
            initButtonImage();
            // Double buffering paints off-screen, so the layered overlays redrawn on each
            // Invalidate do not flicker.
            DoubleBuffered = true;

        }

        /// <summary>
        /// Builds buttonImages from embedded resources in a fixed order: L1 to L8, R1 to R8, S1 to
        /// S4, SP1, SP2, power. Each entry's buttonNum equals its index. L1 to L4 and R1 to R4 each
        /// own one bit, and L5 to L8 and R5 to R8 are unions of two of those bits. For example, L6
        /// 0x0005 is L1 0x0001 plus L2 0x0004.
        /// </summary>
        private void initButtonImage()
        {
            this.buttonImages = new List<oneButtonImageClass>();


            // 画像をアセンブリから取得
            ResourceManager rm = Properties.Resources.ResourceManager;
            // The base picture goes into Image. Every overlay is later drawn at the origin on top
            // of it.
            this.Image = (Image)rm.GetObject("_400x300_KRC5_Base");

            //-------L1
            oneButtonImageClass l1Button = new oneButtonImageClass();
            l1Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_L1");
            l1Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_L1_G");
            l1Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_L1_O");
            // The L bits do not follow button order: L1 is bit 0, L3 is bit 1, L2 is bit 2 and L4
            // is bit 3.
            l1Button.buttonMask = 0x0001;
            l1Button.buttonNum = 0;
            this.buttonImages.Add(l1Button);

            //-------L2
            oneButtonImageClass l2Button = new oneButtonImageClass();
            l2Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_L2");
            l2Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_L2_G");
            l2Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_L2_O");
            l2Button.buttonMask = 0x0004;
            l2Button.buttonNum = 1;
            this.buttonImages.Add(l2Button);

            //-------L3
            oneButtonImageClass l3Button = new oneButtonImageClass();
            l3Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_L3");
            l3Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_L3_G");
            l3Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_L3_O");
            l3Button.buttonMask = 0x0002;
            l3Button.buttonNum = 2;
            this.buttonImages.Add(l3Button);

            //-------L4
            oneButtonImageClass l4Button = new oneButtonImageClass();
            l4Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_L4");
            l4Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_L4_G");
            l4Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_L4_O");
            l4Button.buttonMask = 0x0008;
            l4Button.buttonNum = 3;
            this.buttonImages.Add(l4Button);

            //-------L5
            oneButtonImageClass l5Button = new oneButtonImageClass();
            l5Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_L5");
            l5Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_L5_G");
            l5Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_L5_O");
            // L5 is L1 | L4, 0x0001 | 0x0008. Because of this, the 16-bit value cannot tell L5
            // alone apart from L1 and L4 selected together.
            l5Button.buttonMask = 0x0009;
            l5Button.buttonNum = 4;
            this.buttonImages.Add(l5Button);

            //-------L6
            oneButtonImageClass l6Button = new oneButtonImageClass();
            l6Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_L6");
            l6Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_L6_G");
            l6Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_L6_O");
            l6Button.buttonMask = 0x0005;
            l6Button.buttonNum = 5;
            this.buttonImages.Add(l6Button);

            //-------L7
            oneButtonImageClass l7Button = new oneButtonImageClass();
            l7Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_L7");
            l7Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_L7_G");
            l7Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_L7_O");
            l7Button.buttonMask = 0x0006;
            l7Button.buttonNum = 6;
            this.buttonImages.Add(l7Button);

            //-------L8
            oneButtonImageClass l8Button = new oneButtonImageClass();
            l8Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_L8");
            l8Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_L8_G");
            l8Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_L8_O");
            l8Button.buttonMask = 0x000A;
            l8Button.buttonNum = 7;
            this.buttonImages.Add(l8Button);

            //-------R1
            oneButtonImageClass r1Button = new oneButtonImageClass();
            r1Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_R1");
            r1Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_R1_G");
            r1Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_R1_O");
            // The R buttons use bits the same way: R1 is bit 4, R3 bit 5, R2 bit 6 and R4 bit 8.
            // R5 to R8 each combine two of them.
            r1Button.buttonMask = 0x0010;
            r1Button.buttonNum = 8;
            this.buttonImages.Add(r1Button);

            //-------R2
            oneButtonImageClass r2Button = new oneButtonImageClass();
            r2Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_R2");
            r2Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_R2_G");
            r2Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_R2_O");
            r2Button.buttonMask = 0x0040;
            r2Button.buttonNum = 9;
            this.buttonImages.Add(r2Button);

            //-------R3
            oneButtonImageClass r3Button = new oneButtonImageClass();
            r3Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_R3");
            r3Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_R3_G");
            r3Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_R3_O");
            r3Button.buttonMask = 0x0020;
            r3Button.buttonNum = 10;
            this.buttonImages.Add(r3Button);

            //-------R4
            oneButtonImageClass r4Button = new oneButtonImageClass();
            r4Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_R4");
            r4Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_R4_G");
            r4Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_R4_O");
            r4Button.buttonMask = 0x0100;
            r4Button.buttonNum = 11;
            this.buttonImages.Add(r4Button);

            //-------R5
            oneButtonImageClass r5Button = new oneButtonImageClass();
            r5Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_R5");
            r5Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_R5_G");
            r5Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_R5_O");
            r5Button.buttonMask = 0x0110;
            r5Button.buttonNum = 12;
            this.buttonImages.Add(r5Button);

            //-------R6
            this.r6Button = new oneButtonImageClass();
            r6Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_R6");
            r6Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_R6_G");
            r6Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_R6_O");
            r6Button.buttonMask = 0x0050;
            r6Button.buttonNum = 13;
            this.buttonImages.Add(r6Button);

            //-------R7
            this.r7Button = new oneButtonImageClass();
            r7Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_R7");
            r7Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_R7_G");
            r7Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_R7_O");
            r7Button.buttonMask = 0x0060;
            r7Button.buttonNum = 14;
            this.buttonImages.Add(r7Button);

            //-------R8
            this.r8Button = new oneButtonImageClass();
            r8Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_R8");
            r8Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_R8_G");
            r8Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_R8_O");
            r8Button.buttonMask = 0x0120;
            r8Button.buttonNum = 15;
            this.buttonImages.Add(r8Button);

            //-------S1
            this.s1Button = new oneButtonImageClass();
            s1Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_S1");
            s1Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_S1_G");
            s1Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_S1_O");
            // S1 to S4 each own a single bit, bits 9 to 12.
            s1Button.buttonMask = 0x0200;
            s1Button.buttonNum = 16;
            this.buttonImages.Add(s1Button);

            //-------S2
            this.s2Button = new oneButtonImageClass();
            s2Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_S2");
            s2Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_S2_G");
            s2Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_S2_O");
            s2Button.buttonMask = 0x0400;
            s2Button.buttonNum = 17;
            this.buttonImages.Add(s2Button);

            //-------S3
            this.s3Button = new oneButtonImageClass();
            s3Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_S3");
            s3Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_S3_G");
            s3Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_S3_O");
            s3Button.buttonMask = 0x0800;
            s3Button.buttonNum = 18;
            this.buttonImages.Add(s3Button);

            //-------S4
            this.s4Button = new oneButtonImageClass();
            s4Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_S4");
            s4Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_S4_G");
            s4Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_S4_O");
            s4Button.buttonMask = 0x1000;
            s4Button.buttonNum = 19;
            this.buttonImages.Add(s4Button);

            //-------SP1
            this.sp1Button = new oneButtonImageClass();
            sp1Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_SP1");
            sp1Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_SP1_G");
            sp1Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_SP1_BG");
            // 0xFFFF covers every bit. The SP and power entries sit at indices 20 to 22, outside
            // the range that getButtonData and setButtonData(UInt16) walk, and the NormalOnly
            // mouse code skips them, so this mask never enters the 16-bit value.
            sp1Button.buttonMask = 0xFFFF;
            sp1Button.buttonNum = 20;
            this.buttonImages.Add(sp1Button);

            //-------SP2
            this.sp2Button = new oneButtonImageClass();
            sp2Button.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_SP2");
            sp2Button.passageImage = (Image)rm.GetObject("_400x300_KRC5_SP2_G");
            sp2Button.selectImage = (Image)rm.GetObject("_400x300_KRC5_SP2_BG");
            sp2Button.buttonMask = 0xFFFF;
            sp2Button.buttonNum = 21;
            this.buttonImages.Add(sp2Button);

            //-------POWER
            this.powerButton = new oneButtonImageClass();
            powerButton.maskBitmap = (Bitmap)rm.GetObject("maskButtonImage_POWER");
            powerButton.passageImage = (Image)rm.GetObject("_400x300_KRC5_POWER_G");
            powerButton.selectImage = (Image)rm.GetObject("_400x300_KRC5_PWR_B");
            powerButton.buttonMask = 0xFFFF;
            powerButton.buttonNum = 22;
            this.buttonImages.Add(powerButton);
        }


        /// <summary>
        /// Sets one entry's selected state by enum value, which is also its list index. It works
        /// for SP and power too and leaves every other entry untouched. A value cast from outside 0
        /// to 22 makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public void setButtonData(ButtonData num, bool data)
        {
            this.buttonImages[(int)num].selectFlag = data;
            this.Invalidate();
        }

        /// <summary>
        /// Clears the selected state on all 23 entries, SP and power included, but leaves the hover
        /// flags as they are.
        /// </summary>
        public void setButtonAllOff()
        {
            foreach ( oneButtonImageClass button in this.buttonImages ){
                button.selectFlag = false;
            }

            this.Invalidate();

        }

        public void setButtonData(UInt16 bData)
        {
            // buttonCount - 3 = 20 covers indices 0 to 19, the L, R and S buttons. A button is
            // selected only if every bit of its mask is in bData. For example 0x0009 selects L1,
            // L4 and L5, while 0x0001 selects only L1.
            for (int i = 0; i < buttonCount - 3; i++ )
            {
                oneButtonImageClass temp = this.buttonImages[i];
                int masked = temp.buttonMask & bData;
                // Equality requires every bit of the mask. For example, R6 0x0050 stays off when
                // bData holds only 0x0010.
                if (masked == temp.buttonMask)
                {
                    temp.selectFlag = true;
                }
                else
                {
                    temp.selectFlag = false;
                }
            }

            this.Invalidate();
        }

        /// <summary>
        /// Rebuilds the bit value by ORing the masks of the selected normal entries, so a selected
        /// combined entry contributes both of its bits. L7 alone gives 0x0006, and feeding that
        /// back into setButtonData(UInt16) also selects L2 and L3.
        /// </summary>
        public UInt16 getButtonData( )
        {
            int bData = 0;

            for (int i = 0; i < buttonCount - 3; i++)
            {
                oneButtonImageClass temp = this.buttonImages[i];
                if (temp.selectFlag)
                {
                    bData |= temp.buttonMask;
                }
            }

            // The OR is done in an int and narrowed at the end. All 20 masks fit in the low 13
            // bits, so the cast loses nothing.
            return (UInt16)bData;

        }

        //パネルが変更された時
        private void buttonImageViewClass_BackgroundImageChanged(object sender, System.EventArgs e)
        {
            // Fits the control to a new background image. Clearing the background to null keeps
            // the current size.
            if (this.BackgroundImage != null)
            {
                this.Size = this.BackgroundImage.Size;
            }                     
        }

        public bool powerLampFlag
        {
            get
            {
                return _powerLampFlag;
            }
            set
            {
                _powerLampFlag = value;
                // Repaints at once so the LED overlay appears or disappears.
                this.Invalidate();
            }
        }

        public Color powerLampColor { get; set; }
        public int powerLampSize { get; set; }
        public Point powerLampPoint { get; set; }

        // 電源ランプ描画
        private void drawLamp(Graphics g)
        {
            // The lamp is the LED resource image drawn at the origin. powerLampColor,
            // powerLampSize and powerLampPoint are not read here. Each GetObject gives a new
            // image, released once drawn.
            if (powerLampFlag)
            {
                ResourceManager rm = Properties.Resources.ResourceManager;
                Image powerLampImage = (Image)rm.GetObject("_400x300_KRC5_LED");
                g.DrawImage(powerLampImage, 0, 0 , powerLampImage.Width, powerLampImage.Height);
                powerLampImage.Dispose();
            }
        }


        //パワーボタンフラグ設定
        public bool powerButtonFlag   
        {
            get
            {
                // Index 22 is the power entry. This is its selectFlag, the same flag a click
                // toggles in ALL or PowerOnly mode.
                return this.buttonImages[(int)ButtonData.PowerButton].selectFlag;
            }
            set
            {
                this.buttonImages[(int)ButtonData.PowerButton].selectFlag = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Defaults to NONE, the first enum member.
        /// </summary>
        private MouseEnableFlag _mouseEnable;
        public MouseEnableFlag mouseEnable
        {
            get
            {
                return _mouseEnable;
            }
            set
            {
                // Every assignment removes the handlers, and a non-NONE one adds them back, so each
                // event runs once however often it is set.
                _mouseEnable = value;
                this.MouseMove -= new MouseEventHandler(this.buttonImageViewClass_MouseMove);
                this.MouseClick -= new MouseEventHandler(this.buttonImageViewClass_MouseClick);
                if (value != MouseEnableFlag.NONE)
                {
                    this.MouseMove += new MouseEventHandler(this.buttonImageViewClass_MouseMove);
                    this.MouseClick += new MouseEventHandler(this.buttonImageViewClass_MouseClick);
                }
            }
        }

        /// <summary>
        /// Recomputes the hover flags (passageFlag) from the cursor position and repaints on every
        /// move.
        /// </summary>
        private void buttonImageViewClass_MouseMove(object sender, System.EventArgs e)
        {

            // Reads the screen cursor and converts it to client coordinates, because this
            // handler's argument is typed as plain EventArgs and carries no position.
            Point cPoint = System.Windows.Forms.Cursor.Position;
            Point frmPoint = this.PointToClient(cPoint);

            switch (mouseEnable)
            {
                //常時有効
                case MouseEnableFlag.ALL:
                    // Every entry is tested, SP and power included, so overlapping masks can mark
                    // several entries at once.
                    foreach (oneButtonImageClass buttonClass in this.buttonImages)
                    {
                        Color bmpTrans = buttonClass.getMaskBitmapPixel(frmPoint);
                        // Only the mask's alpha counts: any non-zero alpha is a hit. A point
                        // outside the mask comes back as Transparent and counts as a miss.
                        if (bmpTrans.A != 0)
                        {
                            buttonClass.passageFlag = true;
                        }
                        else
                        {
                            buttonClass.passageFlag = false;
                        }

                    }

                   
                    break;
                //電源ボタンのみ
                case MouseEnableFlag.PowerOnly:
                    {
                        // Only the power entry is updated here; the other entries keep whatever
                        // passageFlag they had.
                        oneButtonImageClass buttonClass = this.buttonImages[(int)ButtonData.PowerButton];
                        Color bmpTrans = buttonClass.getMaskBitmapPixel(frmPoint);
                        if (bmpTrans.A != 0)
                        {
                            buttonClass.passageFlag = true;
                        }
                        else
                        {
                            buttonClass.passageFlag = false;
                        }
                    }
                    break;
                //通常キーのみ
                case MouseEnableFlag.NormalOnly:

                    //そのキーを押された場合のメスクを作る
                    int tempData = 0;
                    // The first pass ORs the masks of every normal entry under the cursor. The
                    // second pass lights each normal entry whose whole mask lies inside that
                    // union. For example, over L5 alone the union is 0x0009, so L1, L4 and L5 all
                    // light.
                    foreach (oneButtonImageClass buttonClass in this.buttonImages)
                    {
                        if (buttonClass == this.sp1Button ) continue;
                        if (buttonClass == this.sp2Button) continue;
                        if (buttonClass == this.powerButton) continue;
                        
                        {

                            Color bmpTrans = buttonClass.getMaskBitmapPixel(frmPoint);
                            if (bmpTrans.A != 0)
                            {
                                tempData |= buttonClass.buttonMask;
                            }
                        }
                    }

                    //処理
                    foreach (oneButtonImageClass buttonClass in this.buttonImages)
                    {
                        if (buttonClass != this.sp1Button && buttonClass != this.sp2Button && buttonClass != this.powerButton)
                        {

                            if ((tempData & buttonClass.buttonMask) == buttonClass.buttonMask)
                            {
                                buttonClass.passageFlag = true;
                            }
                            else
                            {
                                buttonClass.passageFlag = false;
                            }
                        }
                        else
                        {
                            // The SP and power entries are always un-hovered in this mode.
                            buttonClass.passageFlag = false;
                        }
                    }

                    break;

            }  //switch


            // Runs for every mode, so SPOnly, which has no case, only repaints.
            this.Invalidate();
        }


        /// <summary>
        /// Toggles the selected state of the entry under the cursor according to mouseEnable,
        /// raises ButtonClick for it and repaints.
        /// </summary>
        private void buttonImageViewClass_MouseClick(object sender, MouseEventArgs e)
        {

            Point cPoint = System.Windows.Forms.Cursor.Position;
            Point frmPoint = this.PointToClient(cPoint);

            switch (mouseEnable)
            {
                //常時有効
                case MouseEnableFlag.ALL:
                    // Each hit entry toggles and raises its own ButtonClick, so overlapping masks
                    // can raise several events for one click.
                    foreach (oneButtonImageClass buttonClass in this.buttonImages)
                    {
                        Color bmpTrans = buttonClass.getMaskBitmapPixel(frmPoint);
                        if (bmpTrans.A != 0)
                        {
                            buttonClass.selectFlag = !buttonClass.selectFlag;
                            // buttonNum equals the list index, so the cast yields the matching
                            // ButtonData member.
                            OnImageButtonClick(buttonClass, (ButtonData)buttonClass.buttonNum);
                        }
                    }
                    break;
                //電源ボタンのみ
                case MouseEnableFlag.PowerOnly:
                    {
                        // Only the power entry can toggle in this mode.
                        oneButtonImageClass buttonClass = this.buttonImages[(int)ButtonData.PowerButton];
                        Color bmpTrans = buttonClass.getMaskBitmapPixel(frmPoint);
                        if (bmpTrans.A != 0)
                        {
                            buttonClass.selectFlag = !buttonClass.selectFlag;
                            OnImageButtonClick(buttonClass, (ButtonData)buttonClass.buttonNum);
                        }
                    }
                    break;
                case MouseEnableFlag.NormalOnly:
                    
                    //それに合わせて、有効化ボタンを表示させる
                    //押されたボタンのロジックをはじく

                    int bData = getButtonData();
                    // Stays null when the click misses every normal entry. No event is raised
                    // then, but the selection is still reapplied from bData. For example, with L1
                    // and L4 selected, bData is 0x0009, so the reapply also selects L5.
                    oneButtonImageClass clickButton = null;

                    // Stops at the first hit in list order, so only one normal entry is edited per
                    // click.
                    foreach (oneButtonImageClass buttonClass in this.buttonImages)
                    {
                        if (buttonClass == this.sp1Button) continue;
                        if (buttonClass == this.sp2Button) continue;
                        if (buttonClass == this.powerButton) continue;

                        Color bmpTrans = buttonClass.getMaskBitmapPixel(frmPoint);
                        if (bmpTrans.A != 0)
                        {
                            // 有効か無効かを切り替えて、データを設定する
                            if (buttonClass.selectFlag)
                            {
                                // 0xFFFF minus a 16-bit mask equals its complement, so this clears
                                // exactly the entry's bits. With L1, L4 and L5 selected, bData is
                                // 0x0009; clicking L1 leaves 0x0008, and after the reapply only L4
                                // stays selected.
                                bData &= 0xFFFF - buttonClass.buttonMask;
                            }
                            else
                            {
                                // Setting a combined entry's bits also selects its parts. Clicking
                                // R6 with nothing selected gives 0x0050, and the reapply selects
                                // R1, R2 and R6.
                                bData |= buttonClass.buttonMask;
                            }
                            clickButton = buttonClass;
                            break;
                        }
                    }

                    //ビットマスク値から通常キーを有効にする。
                    foreach (oneButtonImageClass buttonClass in this.buttonImages)
                    {
                        if (buttonClass == this.sp1Button) continue;
                        if (buttonClass == this.sp2Button) continue;
                        if (buttonClass == this.powerButton) continue;

                        // Uses the same all-bits rule as setButtonData(UInt16), applied to the
                        // edited value.
                        if ((bData & buttonClass.buttonMask) == buttonClass.buttonMask)
                        {
                            buttonClass.selectFlag = true;
                        }
                        else
                        {
                            buttonClass.selectFlag = false;
                        }
                    }


                    // クリックしていなかったら終了
                    if (clickButton != null)
                    {
                        // Raised once, after the selection has been reapplied, so handlers see the
                        // updated flags.
                        OnImageButtonClick(clickButton, (ButtonData)clickButton.buttonNum);
                    }

                    break;

            }  //switch

            this.Invalidate();
        }

        //画像表示部
        private void buttonImageViewClass_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Overlays are drawn in list order, each entry's selected image before its hover
            // image, so later entries and hover images end up on top. Every image is drawn at the
            // origin at its own size, and the lamp comes last.
            foreach (oneButtonImageClass buttonClass in this.buttonImages)
            {

                if (buttonClass.selectFlag)
                {
                    g.DrawImage(buttonClass.selectImage, 0, 0, buttonClass.selectImage.Width, buttonClass.selectImage.Height);
                }

                if (buttonClass.passageFlag)
                {
                    g.DrawImage(buttonClass.passageImage, 0, 0, buttonClass.passageImage.Width, buttonClass.passageImage.Height);
                }
            }

            //電源ランプを描く
            drawLamp(g);
        }

        /// <summary>
        /// sender is the clicked oneButtonImageClass as passed by OnImageButtonClick, not this
        /// control.
        /// </summary>
        public delegate void buttonImageClickEventHandler(object sender, ButtonData buttonNum);

        public event buttonImageClickEventHandler ButtonClick;

        /// <summary>
        /// Raises ButtonClick only when it has subscribers. The mouse handler that called it
        /// invalidates again after its switch.
        /// </summary>
        protected virtual void OnImageButtonClick(oneButtonImageClass buttonClass, ButtonData buttonNum)
        {
            if (ButtonClick != null)
            {
                this.Invalidate();

                ButtonClick(buttonClass, buttonNum);
            }
        }

        
    }
}
