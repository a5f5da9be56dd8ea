/*
 * Draws a horizontal bar meter: the title at top left, the current value at top right, a bar
 * filled from the left in proportion to dataValue within minDataValue to maxDataValue, ticks and
 * number labels beneath it, and a triangle above the bar at the highest value seen. Only the
 * dataValue setter repaints; changes to the range, colours or tick counts show on the next paint.
 * toX turns a value into an x position and is shared by the fill and the triangle, so both clamp
 * to the same range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AnalogMeter
{
	/// <summary>
	/// minDataValue～maxDataValueの間でdataValueを棒と目盛りで表示するメータ。
	/// テルテール（三角）はそれまでの最大値を示す。
	/// </summary>
	public class Analogmeter : Control
	{
		private int _dataValue;
		/// <summary>
		/// Starts at 0 and only grows, so a later lower value leaves the mark at the peak; with a
		/// range wholly below zero it stays 0 and is drawn at maxDataValue after clamping.
		/// </summary>
		private int telltaleValue;

		public Analogmeter()
		{
			// Every dataValue change repaints the whole control, so double buffering keeps the bar
			// from flickering.
			DoubleBuffered = true;
			titleName = "";
			// The title font is copied from Font at construction; later Font changes do not reach
			// the title.
			titleFont = Font;
			titleColor = ForeColor;
			dataValueColor = Color.Blue;
			dataNoneColor = Color.White;
			lineColor = Color.Black;
			telltaleColor = Color.Red;
			maxDataValue = 100;
			mainScaleCount = 4;
			subScaleCount = 16;
		}

		public int minDataValue { get; set; }
		public int maxDataValue { get; set; }
		public string titleName { get; set; }
		public Font titleFont { get; set; }
		public Color titleColor { get; set; }
		public Color dataValueColor { get; set; }
		public Color dataNoneColor { get; set; }
		public Color lineColor { get; set; }
		public Color telltaleColor { get; set; }
		public int mainScaleCount { get; set; }
		public int subScaleCount { get; set; }

		public int dataValue
		{
			get { return _dataValue; }
			set
			{
				_dataValue = value;
				// The peak is updated before Invalidate so the triangle moves in the same repaint
				// as the bar.
				telltaleValue = Math.Max(telltaleValue, value);
				Invalidate();
			}
		}

		//値をメータ上のX座標にする
		private int toX(Rectangle bar, int value)
		{
			// A span of at least 1 keeps min == max or max < min from dividing by zero.
			int span = Math.Max(1, maxDataValue - minDataValue);
			// Out-of-range values clamp to the ends, so the fill never leaves the bar.
			int v = Math.Min(Math.Max(value, minDataValue), maxDataValue);
			// Example: a 115-wide control gives a bar from 4, 105 wide; value 64 in 0..128 gives 4
			// + 105*64/128 = 56. The long product keeps wide bars with large spans from
			// overflowing.
			return bar.Left + (int)((long)bar.Width * (v - minDataValue) / span);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			int titleHeight = titleFont.Height;
			using (Brush brush = new SolidBrush(titleColor))
			{
				g.DrawString(titleName, titleFont, brush, 2, 0);
				StringFormat right = new StringFormat { Alignment = StringAlignment.Far };
				g.DrawString(_dataValue.ToString(), Font, brush, new RectangleF(0, 0, Width - 4, titleHeight), right);
			}

			// The bar takes half the height left after the title, the label row and 10 px of gaps,
			// never less than 4.
			int barHeight = Math.Max(4, (Height - titleHeight - Font.Height - 10) / 2);
			Rectangle bar = new Rectangle(4, titleHeight + 6, Width - 10, barHeight);
			int valueX = toX(bar, _dataValue);
			using (Brush brush = new SolidBrush(dataNoneColor)) g.FillRectangle(brush, bar);
			// The filled width is valueX - bar.Left, so a value at minDataValue fills nothing.
			using (Brush brush = new SolidBrush(dataValueColor)) g.FillRectangle(brush, bar.Left, bar.Top, valueX - bar.Left, bar.Height);

			using (Pen pen = new Pen(lineColor))
			using (Brush brush = new SolidBrush(lineColor))
			{
				g.DrawRectangle(pen, bar);
				//サブ目盛り
				for (int i = 0; i <= subScaleCount && subScaleCount > 0; i++)
				{
					// The loop runs only for a positive count; i from 0 to subScaleCount puts the
					// last tick on bar.Right, and with width 105 and 16 ticks the first step lands
					// at 4 + 105/16 = 10.
					int x = bar.Left + bar.Width * i / subScaleCount;
					g.DrawLine(pen, x, bar.Bottom, x, bar.Bottom + 3);
				}
				//メイン目盛りと数値
				for (int i = 0; i <= mainScaleCount && mainScaleCount > 0; i++)
				{
					int x = bar.Left + bar.Width * i / mainScaleCount;
					g.DrawLine(pen, x, bar.Bottom, x, bar.Bottom + 6);
					// Labels use integer division: range 0..128 with 4 main ticks gives 0, 32, 64,
					// 96 and 128.
					string label = (minDataValue + (maxDataValue - minDataValue) * i / mainScaleCount).ToString();
					SizeF size = g.MeasureString(label, Font);
					// The label is centred on its tick but shifted so it neither starts left of 0
					// nor ends past the right edge.
					float lx = Math.Min(Math.Max(0, x - size.Width / 2), Width - size.Width);
					g.DrawString(label, Font, brush, lx, bar.Bottom + 6);
				}
			}

			//テルテール
			int tx = toX(bar, telltaleValue);
			using (Brush brush = new SolidBrush(telltaleColor))
			{
				// An 8 px wide triangle 5 px tall whose tip touches the top of the bar at the peak
				// position.
				g.FillPolygon(brush, new Point[] {
					new Point(tx - 4, bar.Top - 5), new Point(tx + 4, bar.Top - 5), new Point(tx, bar.Top) });
			}
		}
	}
}
