/*
 * Names five interpolation modes; the members take the default values 0 through 4.
 */
namespace QuariLix.Gaze.Data.Transformations
{
	public enum InterpolationType
    {
		EndOfInterval,
        NearestIndex,
        LinearIndex,
        NearestTime,
        LinearTime
    }
}
