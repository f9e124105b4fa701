/*
 * Two-coordinate point set only in its constructor; adding or subtracting two points yields a
 * Vector.
 */
namespace Common
{
    public class MPoint
    {
        public MPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static Vector operator +(MPoint point1, MPoint point2) => new Vector(point1.X + point2.X, point1.Y + point2.Y);
        /// <summary>
        /// Gives the offset from point2 to point1: (5,3) minus (2,1) is (3,2).
        /// </summary>
        public static Vector operator -(MPoint point1, MPoint point2) => new Vector(point1.X - point2.X, point1.Y - point2.Y);
        public double X { get; private set; }
        public double Y { get; private set; }
    }
}
