/*
 * Holds a width and height in whole units, as used by Rectangle.
 */
namespace QuariLix.Geometry
{
    public struct Size
    {
        public int Width;
        public int Height;

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
