/*
 * Defines the two permanence kinds for gaze regions, Global and Interval.
 */
using QuariLix.Csv;
using QuariLix.Geometry;

namespace QuariLix.Gaze.Regions
{
    public enum RegionPermanence { Global, Interval };
}
