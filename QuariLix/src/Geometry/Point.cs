namespace QuariLix.Geometry
{
    /// <summary>
    /// A point with integer coordinates, such as a pixel of a scene.
    /// </summary>
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
