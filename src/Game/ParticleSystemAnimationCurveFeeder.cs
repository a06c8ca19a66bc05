/*
 * Makes a particle system trace a Path by turning the path into velocity-over-lifetime curves.
 * SetPath takes a direction for each path segment and builds stepwise x and y curves keyed by
 * relative distance along the path. It scales them into -1..1 with a multiplier, stores them in
 * the serialized fields and applies them through OnObjectDeserialized, which also reapplies stored
 * curves after level loading. The getter zeroes start speed and runs the velocity module in local
 * space, so only these curves move the particles.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

namespace Game
{
    [SerializeWithLevel]
    [ExecuteInEditMode]
    public class ParticleSystemAnimationCurveFeeder : InitializationBehaviour, ILevelDeserializationListener
    {
        private Path path;
        private ParticleSystem _particleSystem;

        [SerializeEx]
        public ParticleSystem.MinMaxCurve xVelocityCurve;

        [SerializeEx]
        public ParticleSystem.MinMaxCurve yVelocityCurve;

        private ParticleSystem particleSystem
        {
            get
            {
                if (_particleSystem == null)
                {
                    _particleSystem = GetComponent<ParticleSystem>();

                    _particleSystem.startSpeed = 0f;
                    var velocityOverLifetime = _particleSystem.velocityOverLifetime;
                    velocityOverLifetime.enabled = true;
                    velocityOverLifetime.space = ParticleSystemSimulationSpace.Local;
                }
                return _particleSystem;
            }
        }

        protected override IEnumerable AwakeEx()
        {
            yield return base.AwakeEx();
            path = GetComponent<Path>();
            SetPath();
        }

        void ILevelDeserializationListener.OnObjectDeserialized()
        {
            var velocityOverLifetime = particleSystem.velocityOverLifetime;
            velocityOverLifetime.x = xVelocityCurve;
            velocityOverLifetime.y = yVelocityCurve;
        }

        private void SetPath()
        {
            AnimationCurve curveX = new AnimationCurve();
            AnimationCurve curveY = new AnimationCurve();
            curveX.preWrapMode = WrapMode.ClampForever;
            curveX.postWrapMode = WrapMode.ClampForever;
            curveY.preWrapMode = WrapMode.ClampForever;
            curveY.postWrapMode = WrapMode.ClampForever;
            List<Keyframe> keyframesX = new List<Keyframe>(path.nodes.Count);
            List<Keyframe> keyframesY = new List<Keyframe>(path.nodes.Count);

            // A zero-length path, or one with fewer than two nodes, leaves the curves and the
            // particle system untouched.
            if (path.lengthOfPath == 0)
            {
                return;
            }

            if (path.nodes.Count < 2)
            {
                return;
            }

            Vector2 previousVelocity = GetVelocity(0);
            float previousTime = 0;

            for (int i = 0; i < path.nodes.Count; ++i)
            {
                float newT = GetRelativeLength(i);
                Vector2 currentVelocity = GetVelocity(i);
                // Each tangent component is -1, 0 or 1 times float.MaxValue: a near-vertical slope
                // from the previous velocity toward the current one. That turns the change at a
                // segment boundary into a step rather than a ramp.
                Vector2 inOutTangent = new Vector2(-previousVelocity.x.CompareTo(currentVelocity.x), -previousVelocity.y.CompareTo(currentVelocity.y));
                inOutTangent *= float.MaxValue;

                // When the velocity changes, a key at the segment's start time with the new value
                // forms the top of the step. Together with the key at newT, this holds each
                // segment at a constant velocity, while straight runs add only the end key.
                if (previousVelocity != currentVelocity)
                {
                    Keyframe keyframeX = new Keyframe(previousTime, currentVelocity.x, inOutTangent.x, 0);
                    Keyframe keyframeY = new Keyframe(previousTime, currentVelocity.y, inOutTangent.y, 0);
                    keyframesX.Add(keyframeX);
                    keyframesY.Add(keyframeY);
                }

                Keyframe keyframe2X = new Keyframe(newT, currentVelocity.x, 0, inOutTangent.x);
                Keyframe keyframe2Y = new Keyframe(newT, currentVelocity.y, 0, inOutTangent.y);
                keyframesX.Add(keyframe2X);
                keyframesY.Add(keyframe2Y);

                previousVelocity = currentVelocity;
                previousTime = newT;
            }

            curveX.keys = keyframesX.ToArray();
            curveY.keys = keyframesY.ToArray();

            float maxX = this.NormalizeCurve(curveX);
            float maxY = this.NormalizeCurve(curveY);

            this.xVelocityCurve = new ParticleSystem.MinMaxCurve(maxX, curveX);
            this.yVelocityCurve = new ParticleSystem.MinMaxCurve(maxY, curveY);


            ((ILevelDeserializationListener)this).OnObjectDeserialized();
        }

        /// <summary>
        /// Time on the curve is the node's share of the path length, matching the normalized
        /// lifetime axis of the curves.
        /// </summary>
        private float GetRelativeLength(int i)
        {
            var node = path.nodes[i];
            return node.distanceFromStart / path.lengthOfPath;
        }

        /// <summary>
        /// Returns the velocity of the segment ending at node i, with node 0 using the first
        /// segment. Speed is lengthOfPath / startLifetime, so a particle covers the whole path over
        /// its lifetime; for example, length 10 and lifetime 2 give speed 5.
        /// </summary>
        private Vector2 GetVelocity(int i)
        {
            PathPoint2D node = path.nodes[i];
            var pos = node.localPosition;
            float speed = this.path.lengthOfPath/particleSystem.startLifetime;
            Vector2 fwd;
            if (i == 0)
            {
                fwd = path.nodes[i + 1].localPosition - pos;
            }
            else
            {
                fwd = pos - path.nodes[i - 1].localPosition;
            }

            fwd.Normalize();
            Vector2 velocity = fwd*speed;
            return velocity;
        }

        /// <summary>
        /// Finds the largest absolute key value, with 0 as the floor. Above 1, it divides each key
        /// by that value and returns it as the curve multiplier: keys 4 and -6 become 0.667 and -1,
        /// with multiplier 6. Otherwise the keys stay as they are and the multiplier is 1. Tangents
        /// are kept, so the steps stay vertical.
        /// </summary>
        private float NormalizeCurve(AnimationCurve animationCurve)
        {
            float maxValue = 0.0f;
            float minValue = 0.0f;
            foreach (var keyframe in animationCurve.keys)
            {
                if (keyframe.value > maxValue)
                {
                    maxValue = keyframe.value;
                }

                if (keyframe.value < minValue)
                {
                    minValue = keyframe.value;
                }
            }

            float maxParam = 1f;
            if (Mathf.Abs(maxValue) >= Mathf.Abs(minValue))
            {
                maxParam = Mathf.Abs(maxValue);
            }
            else
            {
                maxParam = Mathf.Abs(minValue);
            }

            if (maxParam > 1.0f)
            {
                Keyframe[] keyframesCleaned = animationCurve.keys;
                for (int i = 0; i < animationCurve.keys.Length; i++)
                {
                    var keyframe = keyframesCleaned[i];
                    Keyframe newKeyframe = new Keyframe(keyframe.time, keyframe.value / maxParam, keyframe.inTangent,
                        keyframe.outTangent);
                    keyframesCleaned[i] = newKeyframe;
                }
                animationCurve.keys = keyframesCleaned;

                return maxParam;
            }
            return 1f;
        }

        public void OnLevelDeserialized()
        {
        }
    }
}
