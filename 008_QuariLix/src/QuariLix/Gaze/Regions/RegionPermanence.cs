using QuariLix.Csv;
using QuariLix.Geometry;
using QuariLix.Gaze.Regions.WyświetlaczeSceny;
using QuariLix.StringDouble;

namespace QuariLix.Gaze.Regions
{
    /// <summary>
    /// Two permanence kinds for a scene region.
    /// </summary>
    public enum RegionPermanence { Global, Interval };
}
