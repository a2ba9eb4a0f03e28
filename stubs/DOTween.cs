// Stand-in for DOTween (DG.Tweening): Init, Ease, and DOPath, which moves a transform along a
// Catmull-Rom curve through the points (from where it stands) at an even speed over the engine
// stand-in's simulated time; SetEase and WaitForCompletion.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only Linear and OutCubic exist here, out of DOTween's many eases.
    /// </summary>
    public enum Ease { Linear, OutCubic }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }

    public static class DOTween
    {
        /// <summary>
        /// In DOTween, Init returns a settings object; here it returns nothing and only writes a
        /// log line.
        /// </summary>
        public static void Init() { Debug.Log("DOTween: initialized"); }
    }

    public class Tween
    {
        private readonly Transform target;
        private readonly List<Vector3> samples = new List<Vector3>();
        private readonly List<float> lengths = new List<float> { 0 };
        private readonly float duration;
        private float elapsed;
        /// <summary>
        /// New tweens here are linear, whereas DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal bool complete;

        internal Tween(Transform target, Vector3[] path, float duration, int resolution)
        {
            this.target = target;
            this.duration = duration;
            var points = new List<Vector3> { target.position };
            points.AddRange(path);
            samples.Add(points[0]);
            for (int i = 0; i + 1 < points.Count; i++)
            {
                Vector3 p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Math.Min(i + 2, points.Count - 1)];
                for (int s = 1; s <= resolution; s++)
                {
                    float t = s / (float)resolution;
                    var point = 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
                    var step = point - samples[samples.Count - 1];
                    lengths.Add(lengths[lengths.Count - 1] + (float)Math.Sqrt(step.x * step.x + step.y * step.y + step.z * step.z));
                    samples.Add(point);
                }
            }
            Engine.tweens.Add(this);
        }

        private Vector3 At(float fraction)
        {
            float distance = fraction * lengths[lengths.Count - 1];
            int i = 1;
            while (i < lengths.Count - 1 && lengths[i] < distance) i++;
            if (i >= samples.Count) return samples[0];
            float span = lengths[i] - lengths[i - 1];
            return samples[i - 1] + (samples[i] - samples[i - 1]) * (span > 0 ? (distance - lengths[i - 1]) / span : 1);
        }

        internal void Update()
        {
            if (!target)
            {
                complete = true;
                return;
            }
            elapsed += Engine.FrameTime;
            float t = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
            target.position = At(ease == Ease.OutCubic ? 1 - (1 - t) * (1 - t) * (1 - t) : t);
            complete = t >= 1;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// pathType and pathMode are ignored, and there are no defaults: every argument must be
        /// given. Resolution is used as the number of samples per curve segment.
        /// </summary>
        public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            return new Tween(target, path, duration, resolution);
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static YieldInstruction WaitForCompletion(this Tween tween) { return new Completion(tween); }

        private sealed class Completion : YieldInstruction
        {
            private readonly Tween tween;
            public Completion(Tween tween) { this.tween = tween; }
            internal override bool Done { get { return tween.complete; } }
        }
    }
}
