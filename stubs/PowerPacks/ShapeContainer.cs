// Stand-in for Microsoft.VisualBasic.PowerPacks (ShapeContainer, Shape, RectangleShape), which is not on
// this machine nor served: a container control that draws the borders of its rectangles. Only the members
// that QUASALOR calls.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    public abstract class Shape
    {
        public string Name { get; set; }
        public Color BorderColor { get; set; } = SystemColors.WindowText;
        internal abstract void Draw(Graphics g);
    }

    public class RectangleShape : Shape
    {
        public Point Location { get; set; }
        public Size Size { get; set; }

        internal override void Draw(Graphics g)
        {
            using (Pen pen = new Pen(BorderColor))
                g.DrawRectangle(pen, new Rectangle(Location, Size));
        }
    }

    public class ShapeContainer : UserControl
    {
        public List<Shape> Shapes { get; } = new List<Shape>();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Shape shape in Shapes)
                shape.Draw(e.Graphics);
        }
    }
}
