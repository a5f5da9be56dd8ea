/*
 * An owner-drawn list box filled with Color values from the KnownColor enumeration, showing either
 * the non-system colors (Web) or the system colors. Each row is painted as a small swatch followed
 * by the color name. Setting ColorType rebuilds the items and repaints the control. Selecting a
 * row copies its Color into SelectedColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions.Components
{
    /// <summary>
    /// ColorListBox
    /// </summary>
    public class ColorListBox : ListBox
    {
        /// <summary>
        /// Holds a container created in InitializeComponent, which is disposed together with the
        /// control.
        /// </summary>
        private IContainer components;
        private ColorTypes colorType;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose(); base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// 颜色枚举
        /// </summary>
        public enum ColorTypes { Web, System };

        /// <summary>
        /// 选择颜色
        /// </summary>
        public ColorTypes ColorType
        {
            get { return colorType; }
            set
            {
                colorType = value;
                SetColorList();
                Invalidate();
            }
        }

        /// <summary>
        /// 颜色列表
        /// </summary>
        public Color SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        /// <summary>
        /// Stays Black until a row is selected; setting it does not move the list selection.
        /// </summary>
        private Color selectedColor = Color.Black;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="colorType"></param>
        public ColorListBox(ColorTypes colorType)
            : base()
        {
            InitializeComponent();

            this.colorType = colorType;
            // OwnerDrawFixed routes painting of every row to OnDrawItem, with all rows sharing
            // ItemHeight.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DoubleBuffered = true;
            // Rows are 17 px high, which makes the swatch 17 - 5 = 12 px tall.
            base.ItemHeight = 17;
            SetColorList();
        }
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ColorListBox()
            : this(ColorTypes.Web)
        { }

        /// <summary>
        /// BeginUpdate and EndUpdate suppress repainting while many items are added. The Web branch
        /// keeps colors whose IsSystemColor is false and the System branch keeps the rest, so the
        /// two modes split KnownColor between them.
        /// </summary>
        private void SetColorList()
        {
            base.BeginUpdate();
            Items.Clear();
            switch (colorType)
            {
                case ColorTypes.Web:
                    foreach (KnownColor enumColor in Enum.GetValues(typeof(KnownColor)))
                    {
                        Color kColor = Color.FromKnownColor(enumColor);
                        if (!kColor.IsSystemColor)
                            base.Items.Add(kColor);
                    }
                    break;
                case ColorTypes.System:
                    foreach (KnownColor enumColor in Enum.GetValues(typeof(KnownColor)))
                    {
                        Color kColor = Color.FromKnownColor(enumColor);
                        if (kColor.IsSystemColor)
                            base.Items.Add(kColor);
                    }
                    break;
            }
            base.EndUpdate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // There is no item to draw when the list is empty.
            if (base.Items.Count == 0) return;

            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                e.Graphics.FillRectangle(SystemBrushes.MenuHighlight, e.Bounds);
            else
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);

            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                e.DrawFocusRectangle();

            Color kColor = (Color)base.Items[e.Index];
            using (Brush cBrush = new SolidBrush(kColor))
            {
                // The swatch is 20 px wide and inset 2 px; for a row at bounds (0,34,w,17), it
                // fills (2,36,20,12).
                Rectangle rect = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2,
                    20, e.Bounds.Height - 5);
                e.Graphics.FillRectangle(cBrush, rect);
                e.Graphics.DrawRectangle(Pens.Gray, rect);

                // The text starts 24 px in, just past the 2 px inset and the 20 px swatch.
                Rectangle fontBounds = new Rectangle(e.Bounds.Left + 24, e.Bounds.Top,
                    e.Bounds.Width, e.Bounds.Height);

                // White text contrasts with the highlight background painted above for selected
                // rows.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    e.Graphics.DrawString(kColor.Name, this.Font, Brushes.White, fontBounds);
                else
                    e.Graphics.DrawString(kColor.Name, this.Font, Brushes.Black, fontBounds);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared; the previous color is then kept.
            if (base.SelectedIndex != -1)
                selectedColor = (Color)base.Items[base.SelectedIndex];
            base.OnSelectedIndexChanged(e);
        }
    }
}
