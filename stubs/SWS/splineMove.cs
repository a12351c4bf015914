// A small working replacement of the waypoint-path package used by the scripts:
// the mover that walks an object along a path.
using UnityEngine;

namespace SWS {

	/// <summary>
	/// Walks its object along pathContainer at speed units per second, facing the way it goes.
	/// </summary>
	public class splineMove : MonoBehaviour {

		public enum LoopType {
			none,
			loop,
			pingPong
		}

		public PathManager pathContainer;
		public float speed = 5f;
		public bool onStart = true;
		public bool moveToPath;
		public LoopType loopType = LoopType.none;

		Vector3[] points;
		int index;
		int step;
		bool moving;

		void Start () {
			if (onStart && pathContainer != null) {
				StartMove ();
			}
		}

		/// <summary>
		/// With moveToPath it first walks from where it is to the first waypoint; otherwise it is
		/// placed on the first waypoint.
		/// </summary>
		public void StartMove () {
			points = pathContainer.GetPathPoints ();
			step = 1;
			index = 0;
			if (!moveToPath) {
				transform.position = points[0];
			}
			moving = true;
		}

		public void SetPath (PathManager newPath) {
			pathContainer = newPath;
			StartMove ();
		}

		public void Stop () {
			moving = false;
		}

		void Update () {
			if (!moving) {
				return;
			}
			Vector3 target = points[index];
			Vector3 from = transform.position;
			Vector3 to = Vector3.MoveTowards (from, target, speed * Time.deltaTime);
			if (to != from) {
				transform.LookAt (target);
			}
			transform.position = to;
			if (to == target) {
				index += step;
				if (index < 0 || index >= points.Length) {
					NextWaypoint ();
				}
			}
		}

		/// <summary>
		/// At the end of the path: none stops, loop goes back to the first waypoint, pingPong turns round.
		/// </summary>
		void NextWaypoint () {
			if (loopType == LoopType.loop) {
				index = 0;
			} else if (loopType == LoopType.pingPong) {
				step = -step;
				index = Mathf.Clamp (index + 2 * step, 0, points.Length - 1);
			} else {
				moving = false;
			}
		}
	}
}
