/*
 * Holds four float margins. The parameterless constructor sets all four to zero; the other takes
 * them in left, right, top, bottom order, not in field order.
 */
using System.Drawing.Drawing2D;

namespace GarvoRo
{
    public class MarginF
    {
        public float Top, Bottom, Left, Right;
        public MarginF()
        {
            this.Top = 0;
            this.Bottom = 0;
            this.Left = 0;
            this.Right = 0;
        }
        public MarginF(float left, float right, float top, float bottom)
        {
            this.Top = top;
            this.Bottom = bottom;
            this.Left = left;
            this.Right = right;
        }

    }
}
