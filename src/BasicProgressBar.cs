using System.Drawing;
using System.Windows.Forms;


namespace TagState_v1
{
    public class BasicProgressBar : ProgressBar
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = this.ClientRectangle;
            Graphics g = e.Graphics;

            ProgressBarRenderer.DrawHorizontalBar(g, rect);
            // Shrinking by 3 px on every side keeps the drawn track border visible around the
            // fill.
            rect.Inflate(-3, -3);

            if (Value > 0)
            {
                // As we doing this ourselves we need to draw the chunks on the progress
                // bar as well ...
                float fPercent = ((float)Value / (float)Maximum);
                // The fraction is Value/Maximum, with Minimum not subtracted. Example: inner width
                // 200, Value 50 and Maximum 100 fill 100 px; the cast truncates.
                int iLength = (int)(rect.Width * fPercent);
                Rectangle clipRect = new Rectangle(rect.X, rect.Y, iLength, rect.Height);

                using (SolidBrush brush = new SolidBrush(this.ForeColor)) g.FillRectangle(brush, clipRect);
            }
        }
    }
}
