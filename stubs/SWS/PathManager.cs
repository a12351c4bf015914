// A small working replacement of the waypoint-path package used by the scripts:
// a path whose waypoints are its children.
using UnityEngine;

namespace SWS {

	/// <summary>
	/// A path. Its children are its waypoints, in order; it registers itself by name in WaypointManager.Paths.
	/// </summary>
	public class PathManager : MonoBehaviour {

		void Awake () {
			WaypointManager.Paths[gameObject.name] = this;
		}

		/// <summary>
		/// World positions of the waypoints, read from the children when called.
		/// </summary>
		public Vector3[] GetPathPoints () {
			Vector3[] points = new Vector3[transform.childCount];
			for (int i = 0; i < points.Length; i++) {
				points[i] = transform.GetChild (i).position;
			}
			return points;
		}
	}
}
