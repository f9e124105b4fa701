using System;
using System.Linq;

namespace Common
{
    public class Vector
    {
        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Adds a vector to a point
        /// </summary>
        public static MPoint operator +(MPoint point, Vector vector) => new MPoint(point.X + vector.X, point.Y + vector.Y);

        /// <summary>
        /// Adds two vectors
        /// </summary>
        public static Vector operator +(Vector vector1, Vector vector2) => new Vector(vector1.X + vector2.X, vector1.Y + vector2.Y);
        public static MPoint operator -(MPoint point, Vector vector) => new MPoint(point.X - vector.X, point.Y - vector.Y);
        public static Vector operator -(Vector vector1, Vector vector2) => new Vector(vector1.X - vector2.X, vector1.Y - vector2.Y);

        /// <summary>
        /// Gets a new vector that is this vector scaled by a given ratio.
        /// </summary>
        public static Vector operator *(Vector vector, double ratio) => new Vector(vector.X * ratio, vector.Y * ratio);
        /// <summary>
        /// Setters are private, so every operator returns a new vector.
        /// </summary>
        public double X { get; private set; }
        public double Y { get; private set; }

        /// <summary>
        /// The length of the vector in 2 dimensional space (or the distance of this coordinate from (0,0))
        /// </summary>
        public double Length => Math.Sqrt(X * X + Y * Y);

        /// <summary>
        /// Gets the angle in degrees of the vector defined by the origin of (0,0) and the midpoint of the two given points.
        /// </summary>
        public static double GetAngle(MPoint point1, MPoint point2)
        {
            // Midpoint of the two points, e.g. (2,0) and (0,4) give (1,2).
            MPoint midpoint = new MPoint((point1.X + point2.X) / 2, (point1.Y + point2.Y) / 2);
            // X is Atan2's first argument, so 0 degrees points along +Y and 90 along +X. Results
            // lie in -180 to 180, and two points whose midpoint is the origin give 0.
            return Math.Atan2(midpoint.X, midpoint.Y) * (180 / Math.PI);
        }
    }
}
