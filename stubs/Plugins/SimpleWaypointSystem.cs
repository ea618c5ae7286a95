// Stand-in for the Simple Waypoint System plug-in (not its code): a path whose children are the
// waypoints, and a mover that follows them at its speed and stops at the last.
using UnityEngine;

namespace SWS
{
	public class PathManager : MonoBehaviour { }

	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		public float speed = 5;
		int next;

		void Update()
		{
			if (pathContainer == null || next >= pathContainer.transform.childCount) return;
			var point = pathContainer.transform.GetChild(next).position;
			transform.LookAt(point);
			transform.position = Vector3.MoveTowards(transform.position, point, speed * Time.deltaTime);
			if (Vector3.Distance(transform.position, point) < 0.001f) next++;
		}
	}
}
