// Stand-in for Simple Waypoint System (SWS), an outside plug-in that can't be had here: a small
// working replacement with only the members the scripts call. A PathManager's children are its
// waypoints; splineMove walks them in straight lines at its speed on a tween, facing its way, and
// invokes a waypoint's event when it reaches that waypoint.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour { }

    public class splineMove : MonoBehaviour
    {
        public float speed = 5;
        public PathManager pathContainer;
        public Tweener tween;
        public List<UnityEvent> events = new List<UnityEvent>();
        private int reached;

        public void StartMove()
        {
            var path = pathContainer.transform;
            var points = Enumerable.Range(0, path.childCount).Select(i => path.GetChild(i).position).ToList();
            while (events.Count < points.Count) events.Add(new UnityEvent());
            var duration = Enumerable.Range(1, points.Count - 1).Sum(i => (points[i] - points[i - 1]).magnitude) / speed;
            reached = -1;
            tween = new Tweener { target = this, duration = duration, apply = p => Walk(points, p >= duration ? float.MaxValue : p * speed) };
            Tween.all.Add(tween);
            Walk(points, 0);
        }

        private void Walk(List<Vector3> points, float distance)
        {
            var i = 0;
            for (; i < points.Count - 1 && distance >= (points[i + 1] - points[i]).magnitude; i++)
                distance -= (points[i + 1] - points[i]).magnitude;
            if (i < points.Count - 1)
            {
                var way = points[i + 1] - points[i];
                transform.position = points[i] + way * (distance / way.magnitude);
                transform.localEulerAngles = new Vector3(0, MathF.Atan2(way.x, way.z) * 180 / MathF.PI, 0);
            }
            else transform.position = points[i];
            var from = reached;
            reached = i;
            for (var w = from + 1; w <= i; w++) events[w].Invoke();
        }

        // The scripts pause with 0 seconds: held until Resume.
        public void Pause(float seconds) => tween.playing = false;
        public void Resume() => tween.playing = tween.fullPosition < tween.Duration();
    }
}
