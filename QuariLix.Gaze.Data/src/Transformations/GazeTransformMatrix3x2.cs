/*
 * A fixed affine 2D transform held in six fields; Transform maps (x, y) to (Mxx x + Myx y + MTx,
 * Mxy x + Myy y + MTy) with no perspective divide.
 */
namespace QuariLix.Gaze.Data.Transformations
{
    public struct GazeTransformMatrix3x2
    {
        public double Mxx;
        public double Myx;
        public double Mxy;
        public double Myy;
        public double MTx;
        public double MTy;

        public GazePositionCoordinates Transform(GazePositionCoordinates eyeCoordinates)
        {
            return new GazePositionCoordinates(
                this.Mxx * eyeCoordinates.X + this.Myx * eyeCoordinates.Y + this.MTx,
                this.Mxy * eyeCoordinates.X + this.Myy * eyeCoordinates.Y + this.MTy
                );
        }
    }
}
