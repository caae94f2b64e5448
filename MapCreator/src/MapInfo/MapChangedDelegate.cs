/*
 * Declares a callback type whose only argument is a Map.
 */
namespace Map_Creator.MapInfo
{
	public delegate void MapChangedDelegate(Map map);
}
