/*
 * Draws a horizontal divider fixed at two pixels high, whose width can range from 0 to 2000 pixels
 * and defaults to 350.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CAN_Wake_Configurator.Hacks
{
    public partial class HorizontalSeparator : UserControl
    {
        public HorizontalSeparator()
        {
            InitializeComponent();
            this.Paint += LineSeparator_Paint;
            MaximumSize = new Size(2000, 2);
            MinimumSize = new Size(0, 2);
            Width = 350;
        }

        private void LineSeparator_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;

            // Row 0 gets a dark gray line and row 1 a white one, each spanning the current width.
            g.DrawLine(Pens.DarkGray, new Point(0, 0), new Point(Width, 0));
            g.DrawLine(Pens.White, new Point(0, 1), new Point(Width, 1));
        }
    }
}
