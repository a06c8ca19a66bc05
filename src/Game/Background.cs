/*
 * Stretches a background over the LevelRect whose id is levelRectName, or "main" when that is
 * empty, and moves it with the camera. On each camera mover change it is visible only while the
 * camera's active rect is its own, and it raises VisibilityChanged whenever that flips. It also
 * follows the camera vertically, scaled by parallaxFactor, while its x stays fixed.
 */
using System;
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;

namespace Game
{
    [SerializeWithLevel]
    [ExecuteInEditMode]
    public class Background : InitializationBehaviour, ILevelDeserializationListener
    {
        [SerializeEx]
        public string levelRectName;

        [SerializeField, SerializeEx]
        private float parallaxFactor = 1f;

        [SerializeField, SerializeEx]
        private Rect overSize = new Rect(0, 0, 0, 0);

        private LevelRect levelRect;

        private CameraMover cameraMover;

        public event Action<bool> VisibilityChanged;

        private Vector3 rectangleCenter;

        private bool _isVisible;
        /// <summary>
        /// The setter ignores writes of the current value, so listeners hear only real transitions.
        /// </summary>
        public bool isVisible
        {
            get { return _isVisible; }
            private set
            {
                if (value != _isVisible)
                {
                    _isVisible = value;
                    if (VisibilityChanged != null)
                    {
                        VisibilityChanged(_isVisible);
                    }
                    SetChanged();
                }
            }
        }

        protected override IEnumerable AwakeEx()
        {
            yield return WaitAll(base.AwakeEx(), GetService(out cameraMover));
            levelRect = Resources.FindObjectsOfTypeAll<LevelRect>().FirstOrDefault(x => x.id.Equals(string.IsNullOrEmpty(this.levelRectName) ? "main" : this.levelRectName));
            ReCalculate();
        }

        void ILevelDeserializationListener.OnLevelDeserialized()
        {
            if (levelRect == null)
            {
                levelRect = Resources.FindObjectsOfTypeAll<LevelRect>().FirstOrDefault(x => x.id.Equals(string.IsNullOrEmpty(this.levelRectName) ? "main" : this.levelRectName));
            }

            // When the rect height plus overSize.y is below 53, overSize.height is set so that
            // rect height plus it totals 53.3; for example, a 40-high rect gets 13.3.
            if (levelRect != null && overSize.y + levelRect.Rect.height < 53f)
            {
                overSize.height = 53.3f - levelRect.Rect.height;
            }
        }

        void ILevelDeserializationListener.OnObjectDeserialized()
        {
        }

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();

            if (this.HasChanged(cameraMover))
            {
                isVisible = cameraMover.ActiveRect == levelRect;
                Vector3 camPos = cameraMover.cameraPosition;
                // With camera y 10, centre y 4 and factor 0.5 the offset is 3 and the background
                // sits at y 7; factor 1 tracks the camera, and factor 0 keeps it at the centre.
                Vector3 diff = camPos - rectangleCenter;
                diff.x = 0;
                diff.y *= parallaxFactor;
                diff.z = 0;

                transform.position = rectangleCenter + diff;
            }
        }

        private void ReCalculate()
        {
            // Covers the rect plus overSize, with overSize.x/y shifting the centre and z one unit
            // behind the LevelRect. rectangleCenter, the rect's world centre, is the anchor the
            // parallax offset is added to.
            transform.localScale = new Vector3(levelRect.Rect.width + overSize.width, levelRect.Rect.height + overSize.height, 1);
            transform.localPosition = new Vector3(levelRect.Rect.x + levelRect.Rect.width / 2f + overSize.x, levelRect.Rect.y + levelRect.Rect.height / 2f + overSize.y,
                levelRect.transform.position.z + 1);

            rectangleCenter = new Vector3(levelRect.transform.position.x + levelRect.Rect.x + levelRect.Rect.width / 2,
                levelRect.transform.position.y + levelRect.Rect.y + levelRect.Rect.height / 2, transform.position.z);
        }

        private void Update()
        {
        }
    }
}
