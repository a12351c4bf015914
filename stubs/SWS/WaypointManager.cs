// A small working replacement of the waypoint-path package used by the scripts:
// the registry of paths by name.
using System.Collections.Generic;
using UnityEngine;

namespace SWS {

	/// <summary>
	/// Every PathManager in the scene, by its GameObject name.
	/// </summary>
	public class WaypointManager : MonoBehaviour {

		public static Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager> ();
	}
}
