// Stand-in for System.Windows.Forms.DataVisualization's Chart, used where that assembly does not work
// (Mono's throws NotImplementedException at ChartAreas.Add). Only the members the program uses: it keeps
// chart areas, legends, series and points, binds a DataTable, and draws each series simply on its axes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum SeriesChartType { Point, Line }
    public enum MarkerStyle { None, Square, Circle }
    public enum ChartValueType { Auto, Double }
    public enum ScrollBarButtonStyles { None, SmallScroll, ResetZoom, All }
    public enum AxisEnabled { Auto, True, False }
    public enum AxisType { Primary, Secondary }

    public interface INamed { string Name { get; } }

    public class NamedCollection<T> : Collection<T> where T : INamed
    {
        public T this[string name] => this.First(e => e.Name == name);
    }

    public class ChartAreaCollection : NamedCollection<ChartArea> { }
    public class LegendCollection : NamedCollection<Legend> { }
    public class SeriesCollection : NamedCollection<Series> { }

    public class Legend : INamed
    {
        public string Name { get; set; } = "";
        public bool Enabled { get; set; } = true;
    }

    public class AxisScaleView
    {
        public bool Zoomable { get; set; }
        public double MinSize { get; set; }
        public double Position { get; set; } = double.NaN;
        public double Size { get; set; } = double.NaN;
        public double SmallScrollSize { get; set; }
        public bool IsZoomed => !double.IsNaN(Position);
        public void Zoom(double viewStart, double viewEnd) { Position = viewStart; Size = viewEnd - viewStart; }
        public void ZoomReset() { Position = double.NaN; Size = double.NaN; }
    }

    public class AxisScrollBar
    {
        public ScrollBarButtonStyles ButtonStyle { get; set; }
    }

    public class Axis
    {
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; }
        public bool IsMarginVisible { get; set; } = true;
        public string Title { get; set; } = "";
        public Color TitleForeColor { get; set; } = Color.Black;
        public AxisEnabled Enabled { get; set; }
        public AxisScaleView ScaleView { get; } = new AxisScaleView();
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
    }

    public class Cursor
    {
        private readonly ChartArea area;
        private readonly bool isX;
        internal Cursor(ChartArea area, bool isX) { this.area = area; this.isX = isX; }
        public bool AutoScroll { get; set; }
        public double Interval { get; set; }
        public Color LineColor { get; set; }
        public double Position { get; set; } = double.NaN;
        public void SetCursorPixelPosition(PointF point, bool roundToBoundary)
        {   // the value under the pixel, on the axes as last drawn
            RectangleF r = area.Plot;
            if (r.Width <= 0) return;
            Position = isX ? area.X0 + (point.X - r.Left) / r.Width * (area.X1 - area.X0)
                           : area.Y0 + (r.Bottom - point.Y) / r.Height * (area.Y1 - area.Y0);
        }
    }

    public class ChartArea : INamed
    {
        public string Name { get; set; } = "";
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Axis AxisY2 { get; } = new Axis();
        public Cursor CursorX { get; }
        public Cursor CursorY { get; }
        internal RectangleF Plot;                   // where the primary axes were last drawn
        internal double X0, X1, Y0 = 0, Y1 = 1;
        public ChartArea() { CursorX = new Cursor(this, true); CursorY = new Cursor(this, false); }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public int MarkerSize { get; set; } = 4;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
            return Count - 1;
        }
    }

    public class Series : INamed
    {
        public Series() { }
        public Series(string name) { Name = name; }
        public string Name { get; set; } = "";
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; } = 1;
        public string ChartArea { get; set; } = "";
        public SeriesChartType ChartType { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public Color Color { get; set; } = Color.Blue;
        public string Legend { get; set; } = "";
        public Color MarkerColor { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 4;
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
        public string XValueMember { get; set; } = "";
        public string YValueMembers { get; set; } = "";
        public bool IsVisibleInLegend { get; set; } = true;
        public bool IsXValueIndexed { get; set; }
        public AxisType YAxisType { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class Chart : Control, ISupportInitialize
    {
        public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();
        public LegendCollection Legends { get; } = new LegendCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();
        public object DataSource { get; set; }

        public Chart() { DoubleBuffered = true; BackColor = Color.White; }
        public void BeginInit() { }
        public void EndInit() { }

        public void DataBind()
        {   // fill each series from the bound table's columns
            if (!(DataSource is DataTable dt)) return;
            foreach (Series s in Series)
            {
                // Unlike the real chart, which accepts a comma-separated list of columns in
                // YValueMembers, this stub reads YValueMembers as a single column name.
                if (s.XValueMember == "" || s.YValueMembers == "") continue;
                s.Points.Clear();
                foreach (DataRow r in dt.Rows)
                    s.Points.AddXY(Convert.ToDouble(r[s.XValueMember]), Convert.ToDouble(r[s.YValueMembers]));
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // This stub draws every series into the first chart area, with fixed margins and no
            // axis labels, grid or legend. The real chart places each series in its own ChartArea
            // and draws its legends.
            Rectangle plot = new Rectangle(40, 10, Math.Max(1, Width - 60), Math.Max(1, Height - 40));
            e.Graphics.DrawRectangle(Pens.Gray, plot);
            if (ChartAreas.Count == 0) return;
            ChartAreas[0].Plot = plot;
            foreach (Series s in Series)
            {
                if (s.Points.Count == 0) continue;
                Axis ay = s.YAxisType == AxisType.Secondary ? ChartAreas[0].AxisY2 : ChartAreas[0].AxisY;
                (double x0, double x1) = Range(ChartAreas[0].AxisX, s.Points.Select(p => p.XValue));
                (double y0, double y1) = Range(ay, s.Points.Select(p => p.YValues[0]));
                if (ay == ChartAreas[0].AxisY) (ChartAreas[0].X0, ChartAreas[0].X1, ChartAreas[0].Y0, ChartAreas[0].Y1) = (x0, x1, y0, y1);
                PointF[] pts = s.Points.Select(p => new PointF(
                    plot.Left + (float)((p.XValue - x0) / (x1 - x0) * plot.Width),
                    plot.Bottom - (float)((p.YValues[0] - y0) / (y1 - y0) * plot.Height))).ToArray();
                using (Pen pen = new Pen(s.Color, s.BorderWidth))
                using (Brush brush = new SolidBrush(s.Color))
                {
                    if (s.ChartType == SeriesChartType.Line && pts.Length > 1) e.Graphics.DrawLines(pen, pts);
                    // Every point gets a fixed 4-pixel dot, whatever MarkerStyle, MarkerSize,
                    // MarkerColor or BorderDashStyle say. The real chart draws no markers when
                    // MarkerStyle is None.
                    foreach (PointF p in pts) e.Graphics.FillEllipse(brush, p.X - 2, p.Y - 2, 4, 4);
                }
            }
        }

        private static (double, double) Range(Axis a, IEnumerable<double> vals)
        {   // axis limits, or the data's where unset
            // The range comes straight from Minimum/Maximum or the raw data. ScaleView zoom,
            // Interval and IsMarginVisible are ignored, though the real axis applies them.
            double lo = double.IsNaN(a.Minimum) ? vals.Min() : a.Minimum;
            double hi = double.IsNaN(a.Maximum) ? vals.Max() : a.Maximum;
            if (hi <= lo) hi = lo + 1;
            return (lo, hi);
        }
    }
}
