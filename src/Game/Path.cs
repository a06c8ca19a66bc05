using System.Collections.Generic;
using TordeRel;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// A 2D polyline in this object's local space. Positions along it are given as distances from the first node,
    /// measured in local space; they map to world positions through this object's transform.
    /// </summary>
    public class Path : InitializationBehaviour
    {
        [SerializeField]
        private List<PathPoint2D> _nodes = new List<PathPoint2D>();

        /// <summary>
        /// The nodes in order. Setting them measures the list: each node's distanceFromStart becomes the length of the
        /// polyline up to it, whatever it was before.
        /// </summary>
        public List<PathPoint2D> nodes
        {
            get { return _nodes; }
            set
            {
                float distance = 0f;
                for (int i = 0; i < value.Count; i++)
                {
                    if (i > 0)
                    {
                        distance += Vector2.Distance(value[i - 1].localPosition, value[i].localPosition);
                    }
                    value[i] = new PathPoint2D(value[i].localPosition, distance);
                }
                _nodes = value;
            }
        }

        /// <summary>
        /// The distance of the last node; 0 for a path with fewer than two nodes.
        /// </summary>
        public float lengthOfPath
        {
            get { return _nodes.Count == 0 ? 0f : _nodes[_nodes.Count - 1].distanceFromStart; }
        }

        public Vector2 GetPathPointWorldPosition(Vector2 localPosition)
        {
            return transform.TransformPoint(localPosition);
        }

        /// <summary>
        /// The world position at this distance along the path. Distances before the start or past the end give the
        /// first or last node; a path without nodes gives this object's position.
        /// </summary>
        public Vector2 PathToWorldPosition(float distance)
        {
            if (_nodes.Count == 0)
            {
                return transform.position;
            }
            if (_nodes.Count == 1)
            {
                return GetPathPointWorldPosition(_nodes[0].localPosition);
            }
            int i = GetSegmentIndex(distance);
            PathPoint2D from = _nodes[i];
            PathPoint2D to = _nodes[i + 1];
            float segmentLength = to.distanceFromStart - from.distanceFromStart;
            float t = segmentLength > 0f ? Mathf.Clamp01((distance - from.distanceFromStart) / segmentLength) : 1f;
            return GetPathPointWorldPosition(from.localPosition + (to.localPosition - from.localPosition) * t);
        }

        /// <summary>
        /// The unit normal in world space of the segment at this distance: its direction turned 90 degrees
        /// anticlockwise, so a path running right has the normal up. At a node the segment that ends there counts;
        /// zero when the path has no segment of any length there.
        /// </summary>
        public Vector2 GetNormalOfPathPosition(float distance)
        {
            if (_nodes.Count < 2)
            {
                return Vector2.zero;
            }
            int i = GetSegmentIndex(distance);
            Vector2 direction = (GetPathPointWorldPosition(_nodes[i + 1].localPosition) - GetPathPointWorldPosition(_nodes[i].localPosition)).normalized;
            return new Vector2(-direction.y, direction.x);
        }

        /// <summary>
        /// Index of the first node of the segment holding this distance: the first segment of some length that ends
        /// at or after it, clamped to the first and last segment.
        /// </summary>
        private int GetSegmentIndex(float distance)
        {
            int last = _nodes.Count - 2;
            for (int i = 0; i < last; i++)
            {
                if (_nodes[i + 1].distanceFromStart >= distance && _nodes[i + 1].distanceFromStart > _nodes[i].distanceFromStart)
                {
                    return i;
                }
            }
            return last;
        }
    }
}
