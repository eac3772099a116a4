/*
 * Wraps a WinForms Chart so it can zoom around the mouse, show the cursor position and display
 * calibration data. The constructor runs chartInit, which clears the chart, enables axis zoom and
 * scroll, hooks the wheel and move handlers, adds a position label beside the chart and can
 * install a calibration-scan context menu. chart_MouseMove stores the cursor's chart-value
 * position in MouseX/MouseY; the wheel zoom and every context-menu item read that shared state.
 * DisplayCal binds a cal table's DataTable as Signal and SNR lines, and DisplayConfirm plots
 * conversion differences. The static Template methods, AddSeries, AxisRange and MinMaxPts let
 * callers build and frame their own series.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using static TagState_v1.clsUOM;
using Color = System.Drawing.Color;
using Math = System.Math;
using Point = System.Drawing.Point;

namespace TagState_v1
{
    public class clsChart
    {
        #region Constructor

        /// <summary>
        /// Target boxes for the calScan context-menu items. Each starts null, and while it stays
        /// null its menu item does nothing, so the caller assigns only the boxes it wants filled.
        /// </summary>
        public TextBox NearLinStart { get; set; } = null;
        public TextBox NearLinEnd { get; set; } = null;
        public TextBox FarLinStart { get; set; } = null;
        public TextBox FarLinEnd { get; set; } = null;
        public TextBox NearRegStart { get; set; } = null;
        public TextBox NearRegEnd { get; set; } = null;
        public TextBox FarRegStart { get; set; } = null;
        public TextBox FarRegEnd { get; set; } = null;
        public TextBox NearPolyStart { get; set; } = null;
        public TextBox NearPolyEnd { get; set; } = null;
        public TextBox FarPolyStart { get; set; } = null;
        public TextBox FarPolyEnd { get; set; } = null;

        /// <summary>
        /// none leaves the chart without a context menu, and calScan makes chartInit build the
        /// near/far Lin, Reg and Poly range menu.
        /// </summary>
        public enum E_ContextMenu { none, calScan };

        /// <summary>
        /// Delegates to chartInit. The chart needs a Parent, since the position label is added to
        /// the parent's controls, and it needs at least one ChartArea and one Legend.
        /// </summary>
        public clsChart(Chart cht, E_ContextMenu Econtext = E_ContextMenu.none)
        {
            chartInit(cht, Econtext);
        }

        #endregion

        #region Chart Helper

        /// <summary>
        /// A line series with circle markers of size 4 and a border width of 2. Points are added by
        /// the caller. The area and legend names must match those in the target chart.
        /// </summary>
        public static Series TemplateCalScan(string name, Color color, ChartDashStyle style = ChartDashStyle.Solid)
        {
            Series ret = new Series(name);

            ret.BorderColor = color;
            ret.BorderWidth = 2;
            ret.ChartArea = "ChartArea1";
            ret.ChartType = SeriesChartType.Line;
            ret.BorderDashStyle = style;
            ret.Color = color;
            ret.Legend = "Legend1";
            ret.MarkerColor = color;
            ret.MarkerStyle = MarkerStyle.Circle;
            ret.MarkerSize = 4;
            ret.XValueType = ChartValueType.Double;
            ret.YValueType = ChartValueType.Double;

            return (ret);
        }

        /// <summary>
        /// Same look as TemplateCalScan, but it binds X to the DataTable column "Distance" and Y to
        /// "Signal", for use with Cht.DataSource and DataBind. It is hidden from the legend, and
        /// callers may override YValueMembers, as DisplayCal does for SNR.
        /// </summary>
        public static Series TemplateCal(string name, Color color, ChartDashStyle style = ChartDashStyle.Solid)
        {
            Series ret = new Series(name);

            ret.BorderColor = color;
            ret.BorderWidth = 2;
            ret.ChartArea = "ChartArea1";
            ret.ChartType = SeriesChartType.Line;
            ret.BorderDashStyle = style;
            ret.Color = color;
            ret.Legend = "Legend1";
            ret.MarkerColor = color;
            ret.MarkerStyle = MarkerStyle.Circle;
            ret.MarkerSize = 4;
            ret.XValueType = ChartValueType.Double;
            ret.YValueType = ChartValueType.Double;
            ret.XValueMember = "Distance";
            ret.YValueMembers = "Signal";
            ret.IsVisibleInLegend = false;

            return (ret);
        }

        /// <summary>
        /// A solid line with no markers, so dense traces draw as a plain line.
        /// </summary>
        public static Series TemplateScope(string name, Color color)
        {
            Series ret = new Series(name);

            ret.BorderColor = color;
            ret.BorderWidth = 2;
            ret.ChartArea = "ChartArea1";
            ret.ChartType = SeriesChartType.Line;
            ret.BorderDashStyle = ChartDashStyle.Solid;
            ret.Color = color;
            ret.Legend = "Legend1";
            ret.MarkerColor = color;
            ret.MarkerStyle = MarkerStyle.None;
            ret.MarkerSize = 2;
            ret.XValueType = ChartValueType.Double;
            ret.YValueType = ChartValueType.Double;

            return (ret);
        }

        /// <summary>
        /// Point chart type, so only the circle markers show, with no connecting line.
        /// </summary>
        public static Series TemplatePolar(string name, Color color, ChartDashStyle style = ChartDashStyle.Solid)
        {
            Series ret = new Series(name);

            ret.BorderColor = color;
            ret.BorderWidth = 2;
            ret.ChartArea = "ChartArea1";
            ret.ChartType = SeriesChartType.Point;
            ret.BorderDashStyle = style;
            ret.Color = color;
            ret.Legend = "Legend1";
            ret.MarkerColor = color;
            ret.MarkerStyle = MarkerStyle.Circle;
            ret.MarkerSize = 4;
            ret.XValueType = ChartValueType.Double;
            ret.YValueType = ChartValueType.Double;

            return (ret);
        }

        /// <summary>
        /// Created the first time chartInit runs and reused if chartInit runs again on the same
        /// instance. chart_MouseMove rewrites its text.
        /// </summary>
        Label lblPos;

        /// <summary>
        /// Last cursor position in axis values, not pixels. chart_MouseMove writes it, and the
        /// wheel zoom and the menu handlers read it, so a menu item records the X where the mouse
        /// last moved over the chart.
        /// </summary>
        double MouseX { get; set; }
        double MouseY { get; set; }

        public Chart Cht { get; set; } = null;

        Label lblMousePosition { get; set; } = null;

        public void chartInit(Chart cht, E_ContextMenu context = E_ContextMenu.none)
        {
            Cht = cht;

            cht.Series.Clear();  // VERY IMPORTANT STEP to get this right. Otherwise endless problems occur.

            cht.ChartAreas[0].AxisX.Minimum = 0;     // mostly to always look positve

            // Both handlers share MouseX/MouseY: the move handler sets the focus point that the
            // wheel handler zooms around.
            cht.MouseWheel += new MouseEventHandler(chart_MouseWheel);
            cht.MouseMove += new MouseEventHandler(chart_MouseMove);

            // ########### Zoom stuff #########################

            cht.ChartAreas[0].CursorX.AutoScroll = true;
            // Zoomable must be on for the ScaleView.Zoom calls in ChartSpanZoom to take effect.
            // MinSize 0 lets the view shrink to any width.
            cht.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            cht.ChartAreas[0].AxisX.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
            cht.ChartAreas[0].AxisX.ScaleView.MinSize = 0;

            cht.ChartAreas[0].AxisX.IsMarginVisible = false;     // for area on left right of chart

            cht.ChartAreas[0].CursorY.AutoScroll = true;
            cht.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            cht.ChartAreas[0].AxisY.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
            cht.ChartAreas[0].AxisY.ScaleView.MinSize = 0;

            cht.ChartAreas[0].AxisY.IsMarginVisible = false;     // for area on left right of chart
            // ----------------------------------------------

            cht.ContextMenu = null;  // chart context menu

            // Legends[0] must exist, or this line fails.
            cht.Legends[0].Enabled = false;  // turn off the legend

            // mouse position numbers display --------------
            if (lblPos == null) lblPos = new Label();
            // The label sits in the parent, not inside the chart. The wide placeholder text lets
            // AutoSize give it a width large enough for typical readings before it is placed.
            cht.Parent.Controls.Add(lblPos);
            lblPos.Text = "X:88,888.888 Y:88,888.888";
            lblPos.AutoSize = true;
            lblPos.Enabled = true;
            // Right-aligns the label with the chart's top-right corner. The Top|Right anchor keeps
            // it there when the parent resizes.
            lblPos.Location = new Point(cht.Location.X + cht.Size.Width - lblPos.Width, cht.Location.Y);
            lblPos.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblPos.BringToFront();

            // The menu is built only for calScan. For none, the null set above stays.
            switch (context)
            {
                case E_ContextMenu.none:
                    break;

                case E_ContextMenu.calScan:
                    ContextMenu cm = new ContextMenu();

                    // Each item writes the current MouseX into its matching TextBox property. A
                    // "-" caption adds a separator line.
                    cm.MenuItems.Add("Near Start", new EventHandler(NearLinStart_Click));
                    cm.MenuItems.Add("Near End", new EventHandler(NearLinEnd_Click));
                    cm.MenuItems.Add("Far Start", new EventHandler(FarLinStart_Click));
                    cm.MenuItems.Add("Far End", new EventHandler(FarLinEnd_Click));
                    cm.MenuItems.Add("-");

                    // The Reg and Poly items are grouped as submenus so the top level lists only
                    // the four Lin points.
                    MenuItem  mi1 = cm.MenuItems.Add("Reg Range");
                    mi1.MenuItems.Add("Near Reg Range Start", new EventHandler(NearRegStart_Click));
                    mi1.MenuItems.Add("Near Reg Range End", new EventHandler(NearRegEnd_Click));
                    mi1.MenuItems.Add("Far Reg Range Start", new EventHandler(FarRegStart_Click));
                    mi1.MenuItems.Add("Far Reg Range End", new EventHandler(FarRegEnd_Click));

                    MenuItem mi2 = cm.MenuItems.Add("Poly Range");
                    mi2.MenuItems.Add("Near Poly Range Start", new EventHandler(NearPolyStart_Click));
                    mi2.MenuItems.Add("Near Poly Range End", new EventHandler(NearPolyEnd_Click));
                    mi2.MenuItems.Add("Far Poly Range Start", new EventHandler(FarPolyStart_Click));
                    mi2.MenuItems.Add("Far Poly Range End", new EventHandler(FarPolyEnd_Click));

                    cm.MenuItems.Add("-");
                    // Resets both axes through ZoomFull.
                    cm.MenuItems.Add("zoom 100%", new EventHandler(Zoom100_Click));

                    cht.ContextMenu = cm;
                    break;
            }

            // The cursor position also snaps to this 0.001 step, so MouseX/MouseY have that
            // resolution. ChartSpanZoom rounds its bounds to 3 decimals to match.
            cht.ChartAreas[0].CursorX.Interval = 0.001;  // hack because without this it will not scroll.
            cht.ChartAreas[0].CursorY.Interval = 0.001;  // hack because without this it will not scroll.

        }

        /// <summary>
        /// One wheel notch normally reports a Delta of 120, so Zdelta counts notches, for example
        /// +120 gives 1 and a 10% zoom in. Integer division makes smaller deltas 0. The modifier
        /// check uses equality, so Shift+Ctrl together locks neither axis.
        /// </summary>
        private void chart_MouseWheel(object sender, MouseEventArgs e)
        {
            int Zdelta = e.Delta / 120;
            bool lockX = Control.ModifierKeys == Keys.Shift;    // do not Zoom in X direction
            bool lockY = Control.ModifierKeys == Keys.Control;  // do not Zoom in Y direction

            ChartSpanZoom(Zdelta, MouseX, MouseY, lockX, lockY);
        }

        /// <summary>
        /// Zooms each axis while keeping the focus point at the same fraction of the view. Example:
        /// view 0..100, focus 25, Zdelta 1: fraction 0.25, per 0.1, xMin += 2.5 and xMax -= 7.5,
        /// giving 2.5..92.5, where 25 is still 25% across. A negative Zdelta widens the view the
        /// same way.
        /// </summary>
        void ChartSpanZoom(int Zdelta, double focusX, double focusY, bool lockX, bool lockY)
        {
            // focus is in chart values NOT pixel position


            // X:
            double xMin, xMax;

            // When zoomed, the visible range comes from the ScaleView position and size. Otherwise
            // it is the full axis limits.
            if (Cht.ChartAreas[0].AxisX.ScaleView.IsZoomed)
            {
                xMin = Cht.ChartAreas[0].AxisX.ScaleView.Position;
                xMax = Cht.ChartAreas[0].AxisX.ScaleView.Size + xMin;
            }
            else
            {
                xMin = Cht.ChartAreas[0].AxisX.Minimum;
                xMax = Cht.ChartAreas[0].AxisX.Maximum;
            }

            // Y:
            double yMin, yMax;

            if (Cht.ChartAreas[0].AxisY.ScaleView.IsZoomed)
            {
                yMin = Cht.ChartAreas[0].AxisY.ScaleView.Position;
                yMax = Cht.ChartAreas[0].AxisY.ScaleView.Size + yMin;
            }
            else
            {
                yMin = Cht.ChartAreas[0].AxisY.Minimum;
                yMax = Cht.ChartAreas[0].AxisY.Maximum;
            }

            // lengths
            double xLen = xMax - xMin;
            double yLen = yMax - yMin;

            // focus posstion as a percentage
            double xZper = (focusX - xMin) / xLen;
            // A fraction between 0 and 1 means the focus lies inside the current view.
            double yZper = (focusY - yMin) / yLen;

            // A focus outside the view, for example from a mouse position off the plot area, falls
            // back to zooming about the centre.
            if ((xZper > 1.0) || (xZper < 0.0)) xZper = 0.5;  // sanity checks
            if ((yZper > 1.0) || (yZper < 0.0)) yZper = 0.5;  // sanity checks


            // go up/down 10% at a time. keep focus the % of the distance x -> max.
            // if shift, lock focus x its x position does not changer.
            // for if ctrl, lock focus y its y position does not changer.

            if (Zdelta > 100) Zdelta = 100;      // sanity check
            // Limits the notch count before it is scaled into per.
            if (Zdelta < -100) Zdelta = -100;    // sanity check

            double per = 0.1 * Zdelta; // percent to zoom

            // With a zero length, both bound adjustments below are zero, so that axis keeps its
            // current view.
            if (lockX) xLen = 0;  // zero vector means no zoom
            if (lockY) yLen = 0;

            xMin += Math.Round(xLen * per * xZper, 3);  // zoom xMin gets bigger
            xMax -= Math.Round(xLen * per * (1 - xZper), 3);  // zoom xMax gets smaller

            yMin += Math.Round(yLen * per * yZper, 3);  // zoom xMin gets bigger
            yMax -= Math.Round(yLen * per * (1 - yZper), 3);  // zoom xMax gets smaller

            ChartArea ca = Cht.ChartAreas[0];   // less typing!!!

            // sanity check, cannot zoom in past real minimum or maximum.
            if (xMin < ca.AxisX.Minimum) xMin = ca.AxisX.Minimum;  // if less then real minimum then 
            if (xMax > ca.AxisX.Maximum) xMax = ca.AxisX.Maximum;

            if (yMin < ca.AxisY.Minimum) yMin = ca.AxisY.Minimum;  // if less then real minimum then 
            if (yMax > ca.AxisY.Maximum) yMax = ca.AxisY.Maximum;


            // Applies both axes even when one is locked. The locked axis just gets its current
            // bounds back.
            Cht.ChartAreas[0].AxisX.ScaleView.Zoom(xMin, xMax);
            Cht.ChartAreas[0].AxisY.ScaleView.Zoom(yMin, yMax);

            // Each small scroll-bar button moves 1% of the new visible width.
            Cht.ChartAreas[0].AxisX.ScaleView.SmallScrollSize = (xMax - xMin) / 100.0;
            Cht.ChartAreas[0].AxisY.ScaleView.SmallScrollSize = (yMax - yMin) / 100.0;
        }

        /// <summary>
        /// After removing every series and unbinding the data source, AxisRange(0,1,0,1) sets only
        /// Y to 0..1, because its X branch runs only when series exist. X keeps its previous
        /// limits.
        /// </summary>
        public void ClearChart()
        {
            while (Cht.Series.Count > 0) Cht.Series.RemoveAt(0);

            Cht.DataSource = null;      // clear out all series
            AxisRange(0, 1, 0, 1);  // set some reasonable defaults

        }

        /// <summary>
        /// Each pair is applied only when both values are non-NaN, so callers can pass just X, or
        /// NaN to skip an axis. Reversed pairs are swapped and equal pairs are widened by 1: (10,2)
        /// becomes 2..10 and (5,5) becomes 5..6. Y2 is the secondary axis that DisplayCal uses for
        /// SNR.
        /// </summary>
        public void AxisRange(double Xmin, double Xmax, double Ymin = Double.NaN, double Ymax = Double.NaN, double Y2min = Double.NaN, double Y2max = Double.NaN)
        {
            if (!(Double.IsNaN(Xmin) || Double.IsNaN(Xmax)))           // don't do anything if NaN
            {
                if (Xmin > Xmax) util.swap(ref Xmin, ref Xmax);      // make sure Xmin and Xmax are Hi and Lo
                if (Xmin == Xmax) Xmax = Xmin + 1;               //  do not allow min and max to be the same

                // X limits are written only when the chart already holds a series.
                if (Cht.Series.Count > 0)                       // if we do not have a series go with a default
                {
                    Cht.ChartAreas[0].AxisX.Minimum = Xmin;     // set Chart Manually
                    Cht.ChartAreas[0].AxisX.Maximum = Xmax;
                }
            }

            if (!(Double.IsNaN(Ymin) || Double.IsNaN(Ymax)))           // don't do anything if NaN
            {
                if (Ymin > Ymax) util.swap(ref Ymin, ref Ymax);      // make sure Ymin and Ymax are Hi and Lo
                if (Ymin == Ymax) Ymax = Ymin + 1;               //  do not allow min and max to be the same

                Cht.ChartAreas[0].AxisY.Minimum = Ymin;     // set Chart Manually
                Cht.ChartAreas[0].AxisY.Maximum = Ymax;
            }

            if (!(Double.IsNaN(Y2min) || Double.IsNaN(Y2max)))           // don't do anything if NaN
            {
                if (Y2min > Y2max) util.swap(ref Y2min, ref Y2max);      // make sure Y2min and Y2max are Hi and Lo
                if (Y2min == Y2max) Y2max = Y2min + 1;               //  do not allow min and max to be the same

                Cht.ChartAreas[0].AxisY2.Minimum = Y2min;     // set Chart Manually
                Cht.ChartAreas[0].AxisY2.Maximum = Y2max;
            }


            // Requests a repaint so the new limits show.
            Cht.Invalidate();    // finaly draw it own screen
        }

        // Cal Scan Chart #####################################################

        // if ComboBox.  returns blank if NULL

        public void DisplayCal(clsDMS dms, ComboBox cmb)
        {
            // A missing box or no selection passes slot 0, which the next overload turns into the
            // current table.
            if (cmb == null || cmb.SelectedIndex < 0)
            {
                DisplayCal(dms, 0);  // make a blank
            }
            else DisplayCal(dms, ((clsCalTable)cmb?.SelectedItem).Slot);
       
        }

        /// <summary>
        /// A null dms clears the chart. Slot 0 means the table number held in dms.C.calTable.Val. A
        /// slot not in dms.CalTables passes null, so the chart is left empty. This overload always
        /// displays in mm.
        /// </summary>
        public void DisplayCal(clsDMS dms, int slot = 0)
        {
            if (dms == null)
            {
                ClearChart();
                return;
            }

            if (slot == 0) slot = dms.C.calTable.Val;  // default to current cal table

             DisplayCal(dms.CalTables.TryGetValue(slot, out clsCalTable ct)?ct:null, clsUOM.E_UOM.mm); // display the calTable relative to slot.

        }

        /// <summary>
        /// Binds the table's DataTable to the chart as a red Signal line on the left axis and a
        /// green SNR line on the right axis, both plotted against Distance. A null table or null
        /// Pnts leaves the chart with no data source and no series.
        /// </summary>
        public void DisplayCal(clsCalTable calTbl, clsUOM.E_UOM uom = clsUOM.E_UOM.mm, Control txtGain = null, Control txtRCgain = null, Control txtSlot = null, Control txtDescr = null, Control txtCh = null)

        {
            if (calTbl == null || calTbl.Pnts == null)
            {
                clsCalTable blank = new clsCalTable();  // blank table
                blank.toDT(uom);

                Cht.DataSource = null;
                Cht.Series.Clear();
                return;
            }

            // toDT builds calTbl.Dt in the requested units. It must run before Dt is bound below.
            calTbl.toDT(uom);  // create DataTable Dt field

            // Old series are removed before binding, so their member names do not bind against the
            // new table.
            Cht.Series.Clear(); // remove legacy series

            Cht.DataSource = calTbl.Dt;     // set the data source

            // Axis titles are coloured to match the series drawn on them.
            Cht.ChartAreas[0].AxisY.Title = "Signal";
            Cht.ChartAreas[0].AxisY.TitleForeColor = util.Colors.Red;
            Cht.ChartAreas[0].AxisY2.Enabled = AxisEnabled.True;
            Cht.ChartAreas[0].AxisY2.Title = "SNR";
            Cht.ChartAreas[0].AxisY2.TitleForeColor = util.Colors.Green;

            Series serS = TemplateCal("Signal", util.Colors.Red, ChartDashStyle.Solid);
            serS.YValueMembers = "Signal";

            Series serSNR = TemplateCal("SNR", util.Colors.Green, ChartDashStyle.Solid);
            serSNR.YValueMembers = "SNR";

            Cht.Series.Add(serS);
            Cht.Series.Add(serSNR);

            // Puts SNR on its own scale, so its range does not squeeze the Signal line.
            serSNR.YAxisType = AxisType.Secondary;  // SNR on the right axis

            Cht.ChartAreas[0].AxisX.Minimum = 0;
            // NaN returns the X maximum to automatic scaling, so it fits the bound distances.
            Cht.ChartAreas[0].AxisX.Maximum = Double.NaN;  // auto

            // DataBind copies the Distance, Signal and SNR columns into the two series' points.
            Cht.DataBind();

            // Each optional control shows one table field and is skipped when null.
            if (txtGain != null) txtGain.Text = calTbl.Gain.ToString();
            if (txtRCgain != null) txtRCgain.Text = calTbl.RCgain.ToString();
            if (txtSlot != null) txtSlot.Text = calTbl.Slot.ToString();
            if (txtDescr != null) txtDescr.Text = calTbl.Descr;
            if (txtCh != null) txtCh.Text = calTbl.Channel.ToString();
        }



        // Cal Scan Chart #####################################################


        public void DisplayConfirm(clsDMS dms)
        {
            // Plots, for each confirmation point, the gap between its measured cal distance and
            // the distance its signal converts to through dms.CalNew. Both axes use the units in
            // dms.C.uom.Val. If CalConfirmL is empty, the chart is left with no series.
            Cht.DataSource = null;
            Cht.Series.Clear();

            List<DistUOM> lst = new List<DistUOM>();  // temp list

            Series serS = TemplateCal("Signal", util.Colors.Red, ChartDashStyle.Solid);
            for (int i = 0; i < dms.CalConfirmL.Count; i++)
            {

                clsT t = new clsT();
                t.signal = dms.CalConfirmL[i].signal;
                // Points whose signal cannot be converted are skipped. On success the converted
                // distance is read from t.distnC.
                if (!dms.sigToDist(ref t, dms.CalNew )) continue;     // no distance to compare
                // Zero means the new calibration reproduces the measured distance exactly. A
                // positive value means the measured distance is the larger one.
                DistUOM diff = dms.CalConfirmL[i].calDist - t.distnC;  // measured cal distance - convert -> distance (should be same)

                lst.Add(diff);

                serS.Points.AddXY(dms.CalConfirmL[i].calDist.ToDbl(dms.C.uom.Val), diff.ToDbl(dms.C.uom.Val));
                // The series is cleared and re-added after each point, so it ends up in the chart
                // once, holding all the plotted points.
                Cht.Series.Clear();
                Cht.Series.Add(serS);

            }
        }

        /// <summary>
        /// Drops null series, series with no points and series with an empty name. IsXValueIndexed
        /// is set before those checks, so even a rejected series is changed.
        /// </summary>
        public void AddSeries(Series ser)
        {
            if (ser == null) return;  // reject "nothing"

            ser.IsXValueIndexed = false;  // without this line series X values may be skipped

            if (ser.Points.Count() < 1) return;  // reject empty
            if (ser.Name == "") return;          // reject no name
            Cht.Series.Add(ser);
        }

        /// <summary>
        /// Each array element goes through the single-series checks, so null or empty elements are
        /// skipped while the rest are added.
        /// </summary>
        public void AddSeries(Series[] serA)
        {
            if (serA == null) return;  // reject "nothing"
            foreach (Series ser in serA) AddSeries(ser);
        }

        /// <summary>
        /// Scans every series. If several share the name, the last match is removed. Returns false
        /// when none matches.
        /// </summary>
        public bool DelSeries(string SerName)
        {
            Series del = null;
            foreach (Series ser in Cht.Series)
            {
                if (ser.Name == SerName) del = ser;
            }

            if (del == null) return false; // name did not exist

            Cht.Series.Remove(del);
            return true;
        }

        /// <summary>
        /// Repeats ZoomReset until IsZoomed is false, so each axis returns to its full range
        /// whatever zoom history it has.
        /// </summary>
        public void ZoomFull()
        {
            while (Cht.ChartAreas[0].AxisX.ScaleView.IsZoomed) Cht.ChartAreas[0].AxisX.ScaleView.ZoomReset();
            while (Cht.ChartAreas[0].AxisY.ScaleView.IsZoomed) Cht.ChartAreas[0].AxisY.ScaleView.ZoomReset();
        }

        /// <summary>
        /// Applies the bounds directly, without the axis-limit clamping or focus logic of
        /// ChartSpanZoom.
        /// </summary>
        public void Zoom(double Xmin, double Xmax, double Ymin, double Ymax)
        {
            Cht.ChartAreas[0].AxisX.ScaleView.Zoom(Xmin, Xmax);
            Cht.ChartAreas[0].AxisY.ScaleView.Zoom(Ymin, Ymax);
        }

        /// <summary>
        /// Enlarges one point's marker to 10, or restores it to 4, the template size. Returns false
        /// for an unknown series name or an index outside 0..Count-1.
        /// </summary>
        public bool CirclePnt(string SerName, int Index, bool CircleOn)
        {
            Series del = null;
            foreach (Series ser in Cht.Series)
            {
                if (ser.Name == SerName) del = ser;  // loop through series names. if we find a match set
            }

            if (del == null) return false; // name did not exist

            if (Index < 0 || Index > Cht.Series[SerName].Points.Count() - 1) return false;

            if (CircleOn) Cht.Series[SerName].Points[Index].MarkerSize = 10;
            else Cht.Series[SerName].Points[Index].MarkerSize = 4;

            return true;
        }
        #endregion

        #region chart MarkEndPoint
        /// <summary>
        /// The extremes start reversed so the first series always replaces them. With no series the
        /// result keeps Xmin greater than Xmax.
        /// </summary>
        public class MinMaxPtsRtn
        {
            public double Xmax = double.MinValue;
            public double Ymax = double.MinValue;
            public double Xmin = double.MaxValue;
            public double Ymin = double.MaxValue;
        }

        /// <summary>
        /// Finds the overall X and Y range across all series, using only the first Y value of each
        /// point. Every series needs at least one point, since LINQ Max and Min over an empty
        /// sequence throw.
        /// </summary>
        public MinMaxPtsRtn MinMaxPts()
        {
            MinMaxPtsRtn ret = new MinMaxPtsRtn();
            double X, Y;

            Chart cht = Cht;
            foreach (Series ser in cht.Series)
            {
                // max
                X = ser.Points.Max(o => o.XValue);
                Y = ser.Points.Max(o => o.YValues[0]);  // first series. lat/long co-ords stored sequentualy

                if (X > ret.Xmax) ret.Xmax = X;
                if (Y > ret.Ymax) ret.Ymax = Y;

                // min
                X = ser.Points.Min(o => o.XValue);
                Y = ser.Points.Min(o => o.YValues[0]);  // first series. lat/long co-ords stored sequentualy

                if (X < ret.Xmin) ret.Xmin = X;
                if (Y < ret.Ymin) ret.Ymin = Y;
            }

            return ret;
        }

        #endregion

        #region events

        /// <summary>
        /// Moves the hidden cursors to the mouse pixel and reads them back as chart values into
        /// MouseX/MouseY. The label then shows them with three decimals, for example 1234.5 becomes
        /// "X:1,234.500".
        /// </summary>
        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            // for handling mouse move, we use cursor because this prevents curser from changing when exit chart area

            // for moving in from the side giving errors like this: Value of 'X' is out of range. Parameter name: X
            // error catch and ignore

            // cannot put cursor out of range
            Cht.ChartAreas[0].CursorX.LineColor = Color.Transparent;
            // Both cursor lines are made transparent, so the cursors only track position and draw
            // nothing.
            Cht.ChartAreas[0].CursorY.LineColor = Color.Transparent;
            try
            {
                // The true argument rounds the position to the chart area's edge. Any exception is
                // swallowed, and the cursor then keeps its previous position.
                Cht.ChartAreas[0].CursorX.SetCursorPixelPosition(new System.Drawing.Point(e.X, e.Y), true);
                Cht.ChartAreas[0].CursorY.SetCursorPixelPosition(new System.Drawing.Point(e.X, e.Y), true);
            }
            catch (Exception)
            {
                // ignore
            }

            // MouseX and MouseY are updated here even when the cursor move failed, so they hold
            // the last good position.
            MouseX = Cht.ChartAreas[0].CursorX.Position;
            MouseY = Cht.ChartAreas[0].CursorY.Position;

            string x = MouseX.ToString("###,##0.000");
            string y = MouseY.ToString("###,##0.000");
            lblPos.Text = "X:" + x + "  Y:" + y;

            // Taking focus lets the chart receive MouseWheel events without a click first.
            Cht.Focus();
        }


        /// <summary>
        /// Writes MouseX with two decimals and thousands separators, for example 1234.567 becomes
        /// "1,234.57". The other range handlers below follow the same pattern for their own box.
        /// </summary>
        private void NearLinStart_Click(object sender, EventArgs e)
        {
            if (NearLinStart != null) NearLinStart.Text = (MouseX).ToString("#,##0.00");
        }

        private void NearLinEnd_Click(object sender, EventArgs e)
        {
            if (NearLinEnd != null) NearLinEnd.Text = (MouseX).ToString("#,##0.00");
        }
        private void FarLinStart_Click(object sender, EventArgs e)
        {
            if (FarLinStart != null) FarLinStart.Text = (MouseX).ToString("#,##0.00");
        }

        private void FarLinEnd_Click(object sender, EventArgs e)
        {
            if (FarLinEnd != null) FarLinEnd.Text = (MouseX).ToString("#,##0.00");
        }

        /// <summary>
        /// Reg submenu handler. It uses the same two-decimal format as the Lin handlers.
        /// </summary>
        private void NearRegStart_Click(object sender, EventArgs e)
        {
            if (NearRegStart != null) NearRegStart.Text = (MouseX).ToString("#,##0.00");
        }

        private void NearRegEnd_Click(object sender, EventArgs e)
        {
            if (NearRegEnd != null) NearRegEnd.Text = (MouseX).ToString("#,##0.00");
        }
        private void FarRegStart_Click(object sender, EventArgs e)
        {
            if (FarRegStart != null) FarRegStart.Text = (MouseX).ToString("#,##0.00");
        }

        private void FarRegEnd_Click(object sender, EventArgs e)
        {
            if (FarRegEnd != null) FarRegEnd.Text = (MouseX).ToString("#,##0.00");
        }

        /// <summary>
        /// Poly submenu handler. Like the others, it does nothing while its box is null.
        /// </summary>
        private void NearPolyStart_Click(object sender, EventArgs e)
        {
            if (NearPolyStart != null)  NearPolyStart.Text = (MouseX).ToString("#,##0.00");
        }

        private void NearPolyEnd_Click(object sender, EventArgs e)
        {
            if (NearPolyEnd != null) NearPolyEnd.Text =  (MouseX).ToString("#,##0.00");
        }
        private void FarPolyStart_Click(object sender, EventArgs e)
        {
            if (FarPolyStart != null) FarPolyStart.Text = (MouseX).ToString("#,##0.00");
        }

        private void FarPolyEnd_Click(object sender, EventArgs e)
        {
            if (FarPolyEnd != null) FarPolyEnd.Text= (MouseX).ToString("#,##0.00");
        }

        /// <summary>
        /// Wired only to the calScan menu's "zoom 100%" item.
        /// </summary>
        private void Zoom100_Click(object sender, EventArgs e)
        {
            ZoomFull();
        }
        #endregion

        #region static_dgv

        /// <summary>
        /// Formats three grid columns by name, so the grid must contain Distance, Signal and SNR.
        /// G6 keeps six significant digits (12.3456789 becomes 12.3457), F6 shows six decimals, and
        /// ##0 rounds SNR to a whole number.
        /// </summary>
        public static void dgvTemplateCal(DataGridView dgv)
        {
            dgv.Columns["Distance"].DefaultCellStyle.Format = "G6";
            dgv.Columns["Signal"].DefaultCellStyle.Format = "F6";
            dgv.Columns["SNR"].DefaultCellStyle.Format = "##0";
        }
        #endregion
    }
}
