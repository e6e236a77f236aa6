// Stand-in for System.Windows.Forms.DataVisualization.Charting, whose Mono build throws
// NotImplementedException: a control that draws its FastLine series against the axes the program sets,
// with string x labels; points that are not finite (such as -Infinity) break the line and are left out.
// Only the members that QUASALOR calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum DateTimeIntervalType { Number }
    public enum IntervalAutoMode { VariableCount }
    public enum ScrollBarButtonStyles { All }
    public enum SeriesChartType { FastLine }

    public abstract class ChartNamedElement
    {
        public string Name { get; set; }
    }

    public class NamedCollection<T> : Collection<T> where T : ChartNamedElement
    {
        /// <summary>
        /// A name that is not in the collection makes First throw InvalidOperationException in this
        /// stub, whereas the library's named collections throw ArgumentException.
        /// </summary>
        public T this[string name] => this.First(item => item.Name == name);
    }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            ChartAreas = new NamedCollection<ChartArea>();
            Series = new SeriesCollection(this);
        }

        public NamedCollection<ChartArea> ChartAreas { get; }
        public SeriesCollection Series { get; }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (ChartArea area in ChartAreas)
                area.Draw(e.Graphics, new Rectangle(70, 15, Width - 95, Height - 55), Series.Where(s => s.ChartArea == area.Name));
        }
    }

    public class SeriesCollection : NamedCollection<Series>
    {
        private readonly Chart chart;

        internal SeriesCollection(Chart chart) { this.chart = chart; }

        protected override void InsertItem(int index, Series item)
        {
            item.Points.Owner = chart;
            base.InsertItem(index, item);
        }
    }

    public class ChartArea : ChartNamedElement
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Cursor CursorX { get; } = new Cursor();

        internal void Draw(Graphics g, Rectangle plot, IEnumerable<Series> series)
        {
            Series[] all = series.ToArray();
            double[] ys = all.SelectMany(s => s.Points).Select(p => p.YValue).Where(IsFinite).ToArray();
            double min = !double.IsNaN(AxisY.Minimum) ? AxisY.Minimum : ys.Length > 0 ? ys.Min() : 0;
            double max = !double.IsNaN(AxisY.Maximum) ? AxisY.Maximum : ys.Length > 0 ? ys.Max() : 1;
            if (max <= min)
                max = min + 1;
            int count = all.Length > 0 ? all.Max(s => s.Points.Count) : 0;
            float X(int k) => plot.Left + plot.Width * k / (float)Math.Max(1, count - 1);
            using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
            using (Pen grid = new Pen(Color.LightGray))
            {
                for (int k = 0; k <= 5; k++)
                {
                    double value = min + (max - min) * k / 5;
                    float y = plot.Bottom - plot.Height * k / 5f;
                    if (AxisY.MajorGrid.Enabled)
                        g.DrawLine(grid, plot.Left, y, plot.Right, y);
                    if (AxisY.LabelStyle.Enabled)
                        g.DrawString(AxisY.LabelStyle.FormatValue(value), font, Brushes.Black, 2, y - 6);
                }
                Series labels = all.FirstOrDefault(s => s.Points.Count == count);
                for (int k = 0; k < count; k += Math.Max(1, count / 8))
                {
                    float x = X(k);
                    if (AxisX.MajorGrid.Enabled)
                        g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                    g.DrawString(labels.Points[k].AxisLabel, font, Brushes.Black, x - 12, plot.Bottom + 4);
                }
            }
            g.DrawRectangle(Pens.Black, plot);
            g.SetClip(plot);
            foreach (Series s in all)
                using (Pen pen = new Pen(Color.SteelBlue, s.BorderWidth))
                    for (int k = 1; k < s.Points.Count; k++)
                    {
                        double y0 = s.Points[k - 1].YValue, y1 = s.Points[k].YValue;
                        if (!IsFinite(y0) || !IsFinite(y1))
                            continue;
                        g.DrawLine(pen, X(k - 1), ToPixel(y0, min, max, plot), X(k), ToPixel(y1, min, max, plot));
                    }
            g.ResetClip();
        }

        private static bool IsFinite(double y)
        {
            return !double.IsInfinity(y) && !double.IsNaN(y);
        }

        private static float ToPixel(double y, double min, double max, Rectangle plot)
        {
            return (float)Math.Max(-1e5, Math.Min(1e5, plot.Bottom - (y - min) / (max - min) * plot.Height));
        }
    }

    public class Axis
    {
        public DateTimeIntervalType IntervalType { get; set; }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
    }

    public class LabelStyle
    {
        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public bool Enabled { get; set; } = true;
        public string Format { get; set; } = "";

        // A format such as "{0.00}" is the number format "0.00" in braces.
        internal string FormatValue(double value)
        {
            string format = Format.Trim('{', '}');
            return value.ToString(format == "" ? "G4" : format);
        }
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
    }

    public class AxisScrollBar
    {
        public ScrollBarButtonStyles ButtonStyle { get; set; }
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
    }

    public class Series : ChartNamedElement
    {
        public string ChartArea { get; set; }
        public int BorderWidth { get; set; } = 1;
        /// <summary>
        /// ChartType is stored but never read: Draw renders every series as a line, whereas the
        /// library draws each series by its chart type.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        /// <summary>
        /// The tooltip is stored but never shown, unlike the library, which shows it on hover.
        /// </summary>
        public string ToolTip { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class DataPoint
    {
        public string AxisLabel { get; set; }
        public double YValue { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        internal Control Owner;

        public void AddXY(object xValue, params object[] yValue)
        {
            // Only yValue[0] is kept; the library stores every y value given.
            Add(new DataPoint { AxisLabel = Convert.ToString(xValue), YValue = Convert.ToDouble(yValue[0]) });
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            Owner?.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Owner?.Invalidate();
        }
    }
}
