namespace QuariLix.Geometry
{
    /// <summary>
    /// A point or vector with single precision coordinates.
    /// </summary>
    public struct PointF
    {
        public float X;
        public float Y;

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
