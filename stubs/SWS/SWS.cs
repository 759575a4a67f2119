// Stand-in for the Simple Waypoint System plug-in: paths of waypoints and a mover that follows
// them, invoking a waypoint's event on arrival.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        public int GetWaypointCount() => waypoints.Length;
    }

    public class splineMove : MonoBehaviour
    {
        public float speed = 5;
        public List<UnityEvent> events = new List<UnityEvent>();
        PathManager path;
        int next;
        bool moving;

        /// <summary>Starts at the path's first waypoint with a fresh event per waypoint.</summary>
        public void SetPath(PathManager newPath)
        {
            path = newPath;
            events = path.waypoints.Select(_ => new UnityEvent()).ToList();
            transform.position = path.waypoints[0].position;
            next = 0;
            moving = true;
        }

        public void ChangeSpeed(float value) => speed = value;

        public void Stop() => moving = false;

        void Update()
        {
            if (!moving) return;
            Vector3 target = path.waypoints[next].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, target) > 1e-4f) return;
            UnityEvent arrived = events[next];
            if (++next >= path.waypoints.Length) moving = false;
            arrived.Invoke();
        }
    }
}
