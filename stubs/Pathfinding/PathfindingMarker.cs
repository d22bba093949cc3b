// Stands in for the A* Pathfinding Project: only its namespace is used, so it holds one empty marker type.
namespace Pathfinding {
	public class PathfindingMarker {
	}
}
