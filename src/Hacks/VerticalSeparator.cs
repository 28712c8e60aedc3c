/*
 * Draws a vertical divider fixed at two pixels wide, whose height can range from 0 to 2000 pixels
 * and defaults to 350.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CAN_Wake_Configurator.Hacks
{
    public partial class VerticalSeparator : UserControl
    {
        public VerticalSeparator()
        {
            InitializeComponent();
            this.Paint += LineSeparator_Paint;
            MaximumSize = new Size(2, 2000);
            MinimumSize = new Size(2, 0);
            Height = 350;
        }

        private void LineSeparator_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;

            // Column 0 gets a dark gray line and column 1 a white one, each spanning the current
            // height.
            g.DrawLine(Pens.DarkGray, new Point(0, 0), new Point(0, Height));
            g.DrawLine(Pens.White, new Point(1, 0), new Point(1, Height));
        }
    }
}
