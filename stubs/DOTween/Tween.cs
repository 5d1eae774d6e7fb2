// Replacement of the DOTween package (DG.Tweening): only what the game scripts call, written from those calls.
// The tween types: a tween moves or turns one transform over a duration and ends exactly on its target.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {

    public delegate void TweenCallback();

    public enum PathType {
        Linear,
        CatmullRom
    }

    public enum PathMode {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    [Flags]
    public enum AxisConstraint {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4,
        W = 8
    }

    /// <summary>
    /// A running animation of one transform. Its progress is the scaled time since it was made
    /// over its duration; the runner applies it each frame.
    /// </summary>
    public abstract class Tween {
        // Rounding room, so a tween ends on the same frame as an Invoke of the same length.
        const float EndTolerance = 1e-4f;

        internal Transform target;
        internal float duration;
        internal float startTime;
        internal bool autoKill = true;
        internal TweenCallback onComplete;
        internal bool completed;
        internal bool killed;

        internal Tween(Transform target, float duration) {
            this.target = target;
            this.duration = duration;
            startTime = Time.time;
        }

        /// <summary>Puts the target at progress p (0..1); p of 1 or more is exactly the end.</summary>
        internal abstract void Apply(float p);

        /// <summary>One frame: moves the target on, or ends the tween when its time is up.</summary>
        internal void Step() {
            if (killed || completed) {
                return;
            }
            float elapsed = Time.time - startTime;
            if (elapsed >= duration - EndTolerance) {
                Finish();
            } else {
                Apply(duration > 0 ? elapsed / duration : 1f);
            }
        }

        /// <summary>Snaps to the end, leaves the list if auto-killed, then calls OnComplete.</summary>
        internal void Finish() {
            if (killed || completed) {
                return;
            }
            Apply(1f);
            completed = true;
            if (autoKill) {
                TweenManager.Remove(this);
            }
            if (onComplete != null) {
                onComplete();
            }
        }
    }

    public abstract class Tweener : Tween {
        internal Tweener(Transform target, float duration) : base(target, duration) {
        }
    }

    /// <summary>DOMove: the world position from where it was to the end value.</summary>
    internal class MoveTweener : Tweener {
        readonly Vector3 from;
        readonly Vector3 to;

        internal MoveTweener(Transform target, Vector3 to, float duration) : base(target, duration) {
            from = target.position;
            this.to = to;
        }

        internal override void Apply(float p) {
            target.position = p >= 1f ? to : Vector3.Lerp(from, to, p);
        }
    }

    /// <summary>DORotate: the world rotation from where it was to the end Euler angles, the short way.</summary>
    internal class RotateTweener : Tweener {
        readonly Quaternion from;
        readonly Quaternion to;

        internal RotateTweener(Transform target, Vector3 endEuler, float duration) : base(target, duration) {
            from = target.rotation;
            to = Quaternion.Euler(endEuler);
        }

        internal override void Apply(float p) {
            target.rotation = p >= 1f ? to : TweenMath.Slerp(from, to, p);
        }
    }

    /// <summary>
    /// DOPath: the world position along the path through the transform's start and the waypoints,
    /// at constant speed; optionally turned to look along the path, with locked axes.
    /// </summary>
    public class PathTweener : Tweener {
        readonly Vector3[] points;
        readonly PathType pathType;
        // Arc-length table: path parameter u (segment index + fraction) and distance from the start.
        readonly List<float> tableU = new List<float>();
        readonly List<float> tableDist = new List<float>();
        readonly Vector3 startPosition;

        AxisConstraint lockPosition = AxisConstraint.None;
        AxisConstraint lockRotation = AxisConstraint.None;
        bool lookAt;
        float lookAhead;
        Vector3? forwardDirection;
        Vector3? up;

        internal PathTweener(Transform target, Vector3[] waypoints, float duration, PathType pathType, int resolution) : base(target, duration) {
            startPosition = target.position;
            this.pathType = pathType;
            points = new Vector3[waypoints.Length + 1];
            points[0] = startPosition;
            Array.Copy(waypoints, 0, points, 1, waypoints.Length);
            BuildTable(pathType == PathType.Linear ? 1 : Math.Max(1, resolution));
        }

        /// <summary>Turns the transform to look at the point lookAhead (a fraction of the path) further on.</summary>
        public PathTweener SetLookAt(float lookAhead, Vector3? forwardDirection = null, Vector3? up = null) {
            lookAt = true;
            this.lookAhead = Mathf.Clamp(lookAhead, 0.0001f, 1f);
            this.forwardDirection = forwardDirection;
            this.up = up;
            return this;
        }

        /// <summary>Locked position axes stay at their start value; locked rotation axes keep their value.</summary>
        public PathTweener SetOptions(AxisConstraint lockPosition, AxisConstraint lockRotation = AxisConstraint.None) {
            this.lockPosition = lockPosition;
            this.lockRotation = lockRotation;
            return this;
        }

        internal override void Apply(float p) {
            Vector3 pos = p >= 1f ? points[points.Length - 1] : PointAt(p);
            target.position = LockPosition(pos);
            if (lookAt) {
                Vector3 dir;
                if (p + lookAhead <= 1f) {
                    dir = PointAt(p + lookAhead) - PointAt(Mathf.Min(p, 1f));
                } else {
                    dir = PointAt(1f) - PointAt(1f - lookAhead);
                }
                if (dir.sqrMagnitude > 1e-12f) {
                    Vector3 upAxis = up ?? Vector3.up;
                    Quaternion rot = Quaternion.LookRotation(dir, upAxis);
                    if (forwardDirection.HasValue) {
                        rot = rot * Quaternion.Inverse(Quaternion.LookRotation(forwardDirection.Value, upAxis));
                    }
                    if (lockRotation != AxisConstraint.None) {
                        Vector3 e = rot.eulerAngles;
                        Vector3 current = target.eulerAngles;
                        if ((lockRotation & AxisConstraint.X) != 0) e.x = current.x;
                        if ((lockRotation & AxisConstraint.Y) != 0) e.y = current.y;
                        if ((lockRotation & AxisConstraint.Z) != 0) e.z = current.z;
                        rot = Quaternion.Euler(e);
                    }
                    target.rotation = rot;
                }
            }
        }

        Vector3 LockPosition(Vector3 pos) {
            if ((lockPosition & AxisConstraint.X) != 0) pos.x = startPosition.x;
            if ((lockPosition & AxisConstraint.Y) != 0) pos.y = startPosition.y;
            if ((lockPosition & AxisConstraint.Z) != 0) pos.z = startPosition.z;
            return pos;
        }

        void BuildTable(int stepsPerSegment) {
            int segments = points.Length - 1;
            tableU.Add(0f);
            tableDist.Add(0f);
            Vector3 last = points[0];
            float dist = 0f;
            for (int s = 0; s < segments; s++) {
                for (int k = 1; k <= stepsPerSegment; k++) {
                    float u = s + (float)k / stepsPerSegment;
                    Vector3 p = Evaluate(u);
                    dist += Vector3.Distance(last, p);
                    last = p;
                    tableU.Add(u);
                    tableDist.Add(dist);
                }
            }
        }

        /// <summary>The point at a fraction of the path's length.</summary>
        Vector3 PointAt(float fraction) {
            if (points.Length == 1) {
                return points[0];
            }
            fraction = Mathf.Clamp01(fraction);
            float total = tableDist[tableDist.Count - 1];
            if (total <= 0f || fraction >= 1f) {
                return points[points.Length - 1];
            }
            float d = fraction * total;
            int i = 1;
            while (i < tableDist.Count - 1 && tableDist[i] < d) {
                i++;
            }
            float d0 = tableDist[i - 1];
            float d1 = tableDist[i];
            float f = d1 > d0 ? (d - d0) / (d1 - d0) : 0f;
            return Evaluate(tableU[i - 1] + (tableU[i] - tableU[i - 1]) * f);
        }

        /// <summary>The path at parameter u: segment floor(u), fraction u - floor(u).</summary>
        Vector3 Evaluate(float u) {
            int segments = points.Length - 1;
            if (segments <= 0) {
                return points[0];
            }
            int s = Math.Min((int)Math.Floor(u), segments - 1);
            if (s < 0) {
                s = 0;
            }
            float t = Mathf.Clamp01(u - s);
            Vector3 p1 = points[s];
            Vector3 p2 = points[s + 1];
            if (pathType == PathType.Linear) {
                return Vector3.Lerp(p1, p2, t);
            }
            // Catmull-Rom through p1 and p2; the ends reuse the end points as their outer controls.
            Vector3 p0 = s > 0 ? points[s - 1] : p1;
            Vector3 p3 = s + 2 < points.Length ? points[s + 2] : p2;
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }

    /// <summary>The chained settings the scripts call on any tween.</summary>
    public static class TweenSettingsExtensions {
        /// <summary>With auto-kill (the default) a tween leaves when it ends; without, it stays, ended, until killed.</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween {
            if (t != null) {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        /// <summary>Called once when the tween reaches its end (or is killed with complete).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            if (t != null) {
                t.onComplete = action;
            }
            return t;
        }
    }

    internal static class TweenMath {
        /// <summary>Spherical interpolation along the shorter arc.</summary>
        internal static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0f) {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa;
            float wb;
            if (dot > 0.9995f) {
                wa = 1f - t;
                wb = t;
            } else {
                double angle = Math.Acos(dot);
                double sin = Math.Sin(angle);
                wa = (float)(Math.Sin((1 - t) * angle) / sin);
                wb = (float)(Math.Sin(t * angle) / sin);
            }
            float x = wa * a.x + wb * b.x;
            float y = wa * a.y + wb * b.y;
            float z = wa * a.z + wb * b.z;
            float w = wa * a.w + wb * b.w;
            float len = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            if (len <= 0f) {
                return b;
            }
            return new Quaternion(x / len, y / len, z / len, w / len);
        }
    }
}
