namespace QuariLix.Geometry
{
    /// <summary>
    /// An axis-aligned rectangle given by its left-top corner and its size; Right and Bottom lie
    /// one size past the corner, e.g. position (10, 20) and size 30 x 40 give right 40 and bottom
    /// 60.
    /// </summary>
    public struct Rectangle
    {
        public Point Position;
        public Size Size;

        public Rectangle(Point position, Size size)
        {
            Position = position;
            Size = size;
        }

        public int Left { get { return Position.X; } }
        public int Top { get { return Position.Y; } }
        public int Width { get { return Size.Width; } }
        public int Height { get { return Size.Height; } }
        public int Right { get { return Position.X + Size.Width; } }
        public int Bottom { get { return Position.Y + Size.Height; } }

        public override string ToString()
        {
            return "{X=" + Left + ",Y=" + Top + ",Width=" + Width + ",Height=" + Height + "}";
        }
    }
}
