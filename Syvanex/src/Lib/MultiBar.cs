/*
 * Draws a vertical stack of horizontal bars, each filled from the left in proportion to where its
 * value lies between its own min and max. Bar height is recomputed on resize and on changes to
 * BarCount or BarGap, so bars and gaps fill the client height. Setters for values, limits and
 * brushes repaint only the strip of the bar they change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace SYVANEX.Lib
{
    [ToolboxBitmap(typeof(MultiBar), "Multibar")]
    public class MultiBar : Control
    {
        /// <summary>
        /// Per-bar state; a new bar spans 0 to 1 with value 0 and system-colour brushes.
        /// </summary>
        private class BarInfo
        {
            public double min, max;
            public double value;
            public Brush fillBrush;
            public Brush emptyBrush;

            public BarInfo()
            {
                min = value = 0.0;
                max = 1.0;
                fillBrush = new SolidBrush(SystemColors.Highlight);
                emptyBrush = new SolidBrush(SystemColors.Control);
            }
        }

        private List<BarInfo> barInfo;

        public MultiBar()
        {
            barInfo = new List<BarInfo>();

            BarCount = 1;
            barGap = 4;
        }

        protected override Size DefaultSize
        {
            get
            {
                return new Size(128, 24);
            }
        }

        [Category("Behavior")]
        [DefaultValue(1)]
        public int BarCount
        {
            get { return barInfo.Count; }
            set
            {
                if (value != BarCount)
                {
                    if (value <= 0) throw new ArgumentException("BarCount must be > 0");
                    // Shrinking drops bars from the end and growing appends default bars, e.g.
                    // going from 3 to 1 removes indexes 1 and 2.
                    int delta = value - BarCount;
                    if (delta < 0)
                        barInfo.RemoveRange(value, -delta);
                    else
                        while (delta > 0)
                        {
                            barInfo.Add(new BarInfo());
                            --delta;
                        }
                    CalcBarHeight();
                }
            }
        }

        public void SetBarLimits(int index, double min, double max)
        {
            BarInfo bar = barInfo[index];
            bar.min = min;
            bar.max = max;
            InvalidateBar(index);
        }

        public void GetBarLimits(int index, out double min, out double max)
        {
            BarInfo bar = barInfo[index];
            min = bar.min;
            max = bar.max;
        }

        public Brush GetBarFillBrush(int barIndex)
        {
			return barInfo[barIndex].fillBrush;
        }

        public void SetBarFillBrush(int barIndex, Brush brush)
        {
            barInfo[barIndex].fillBrush = brush;
            InvalidateBar(barIndex);
        }

        public void SetBarFillColor(int barIndex, Color color)
        {
            SetBarFillBrush(barIndex, new SolidBrush(color));
        }

        public Brush GetBarEmptyBrush(int barIndex)
        {
            return barInfo[barIndex].emptyBrush;
        }

        public void SetBarEmptyBrush(int barIndex, Brush brush)
        {
            barInfo[barIndex].emptyBrush = brush;
            InvalidateBar(barIndex);
        }

        public void SetBarEmptyColor(int barIndex, Color color)
        {
            SetBarEmptyBrush(barIndex, new SolidBrush(color));
        }

        public double GetBarValue(int barIndex)
        {
            return barInfo[barIndex].value;
        }

        public void SetBarValue(int barIndex, double value)
        {
            barInfo[barIndex].value = value;
            InvalidateBar(barIndex);
        }

        private int barGap;
        [Category("Layout")]
        [DefaultValue(4)]
        public int BarGap
        {
            get { return barGap; }
            set
            {
                if (barGap != value)
                {
                    if (value < 0) throw new ArgumentException("BarGap must be >= 0");
                    barGap = value;
                    CalcBarHeight();
                }
            }
        }

        private int barHeight;
        /// <summary>
        /// Read-only and derived by CalcBarHeight; hidden from the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public int BarHeight
        {
            get { return barHeight; }
        }

        public void CalcBarHeight()
        {
            // Gaps go only between bars, and integer division leaves any remainder unused at the
            // bottom, e.g. height 24, 3 bars, gap 4: (24 - 8) / 3 = 5 pixels each, ending at 23.
            int newBarHeight = (ClientSize.Height - BarGap * (BarCount - 1)) / BarCount;
            if (barHeight != newBarHeight)
            {
                barHeight = newBarHeight;
                Invalidate();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // The height is updated before base.OnResize, so Resize handlers already see the new
            // BarHeight.
            CalcBarHeight();
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            for (int i = 0; i < BarCount; ++i)
            {
                Rectangle r = GetBarRect(i);
                // Bars outside the invalidated area are skipped, which keeps InvalidateBar
                // repaints to one strip.
                if (r.IntersectsWith(e.ClipRectangle))
                {
                    int fullWidth = r.Width;
                    BarInfo bar = barInfo[i];
                    // Design mode always shows full bars; otherwise the value is clamped to the
                    // limits and the fraction rounded, e.g. min 0, max 10, value 2.5, width 128:
                    // 0.25 × 128 + 0.5 = 32.5, truncated to 32.
                    int fillWidth = (DesignMode || bar.value >= bar.max) ? fullWidth :
                        bar.value <= bar.min ? 0 : (int)((bar.value - bar.min) / (bar.max - bar.min) * fullWidth + 0.5);
                    r.Width = fillWidth;
                    e.Graphics.FillRectangle(bar.fillBrush, r);
                    // The empty part covers the rest of the same strip, so every strip is painted
                    // in full with one brush or the other.
                    r.X = fillWidth;
                    r.Width = fullWidth - fillWidth;
                    e.Graphics.FillRectangle(bar.emptyBrush, r);
                }
            }
            base.OnPaint(e);
        }

        public Rectangle GetBarRect(int index)
        {
            // Bar i starts after i bars and i gaps, e.g. height 5, gap 4: bar 2 starts at y 18.
            int top = (BarHeight + BarGap) * index;
            return new Rectangle(0, top, ClientSize.Width, BarHeight);
        }

        public void InvalidateBar(int index)
        {
            Invalidate(GetBarRect(index));
        }
    }
}
