/*
 * A 2D gaze point with an extra flag that marks a missing position. The flag takes part in
 * equality and hashing and makes Lerp throw. The arithmetic operators and Distance ignore it, and
 * the operators always return non-empty points. ToString prints invariant-culture numbers, or
 * dashes for an empty point.
 */
using System;
using System.Globalization;

namespace QuariLix.Gaze.Data
{
    public struct GazePositionCoordinates
    {
        public double X;
        public double Y;

        public GazePositionCoordinates(double x, double y)
        {
            this.X = x;
            this.Y = y;
            this.isEmpty = false;
        }

        /// <summary>
        /// Blends the two points by coeff: 0 gives the first, 1 gives the second, and values
        /// outside 0..1 extrapolate. For example, coeff 0.25 between (0, 0) and (4, 8) gives (1,
        /// 2).
        /// </summary>
        public static GazePositionCoordinates Lerp(double coeff, GazePositionCoordinates gazePosition1, GazePositionCoordinates gazePosition2)
        {
            if (gazePosition1.isEmpty || gazePosition2.isEmpty)
                throw new System.Exception("Linear interpolation needs non-empty gaze coordinates");
            double x = (1 - coeff) * gazePosition1.X + coeff * gazePosition2.X;
            double y = (1 - coeff) * gazePosition1.Y + coeff * gazePosition2.Y;
            return new GazePositionCoordinates(x, y);
        }

        public static double Distance(GazePositionCoordinates gpc1, GazePositionCoordinates gpc2)
        {
            double xDist = gpc1.X - gpc2.X;
            double yDist = gpc1.Y - gpc2.Y;

            return Math.Sqrt(xDist * xDist + yDist * yDist);
        }

        public static readonly GazePositionCoordinates Zero = new GazePositionCoordinates(0, 0);

        public override string ToString()
        {
            IFormatProvider ci = CultureInfo.InvariantCulture;
            if (this.isEmpty)
                return "(--, --)";
            return "(" + this.X.ToString(ci) + ", " + this.Y.ToString(ci) + ")";
        }

        /// <summary>
        /// Defaults to false, so default(GazePositionCoordinates) and new GazePositionCoordinates()
        /// both give a non-empty point equal to Zero.
        /// </summary>
        private bool isEmpty;

        /// <summary>
        /// Empty holds -1 coordinates, yet it never equals a non-empty (-1, -1), because the flag
        /// is compared too.
        /// </summary>
        public static readonly GazePositionCoordinates Empty = new GazePositionCoordinates(-1, -1) { isEmpty = true };

        public static bool operator ==(GazePositionCoordinates gpc1, GazePositionCoordinates gpc2)
        {
            return gpc1.X == gpc2.X && gpc1.Y == gpc2.Y && gpc1.isEmpty == gpc2.isEmpty;
        }

        public static bool operator !=(GazePositionCoordinates gpc1, GazePositionCoordinates gpc2)
        {
            return !(gpc1 == gpc2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType()) return false;
            GazePositionCoordinates gpc = (GazePositionCoordinates)obj;
            return this == gpc;
        }

        /// <summary>
        /// XOR of the three hashes keeps equal values hashing alike, since == compares the same
        /// three members.
        /// </summary>
        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ this.Y.GetHashCode() ^ this.isEmpty.GetHashCode();
        }

        public static GazePositionCoordinates operator +(GazePositionCoordinates gpc1, GazePositionCoordinates gpc2)
        {
            return new GazePositionCoordinates(gpc1.X + gpc2.X, gpc1.Y + gpc2.Y);
        }

        public static GazePositionCoordinates operator *(double coeff, GazePositionCoordinates gpc)
        {
            return new GazePositionCoordinates(coeff * gpc.X, coeff * gpc.Y);
        }

        public static GazePositionCoordinates operator /(GazePositionCoordinates gpc, float divisor)
        {
            return new GazePositionCoordinates(gpc.X / divisor, gpc.Y / divisor);
        }

    }
}
