using System;

namespace QuariLix.Geometry
{
    /// <summary>
    /// A point or vector with double precision coordinates.
    /// </summary>
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Euclidean length of the vector from the origin, e.g. (3, 4) gives 5.
        /// </summary>
        public double Length
        {
            get { return Math.Sqrt(X * X + Y * Y); }
        }

        public static PointD operator -(PointD p1, PointD p2)
        {
            return new PointD(p1.X - p2.X, p1.Y - p2.Y);
        }

        public static PointD operator /(PointD p, double divisor)
        {
            return new PointD(p.X / divisor, p.Y / divisor);
        }
    }
}
