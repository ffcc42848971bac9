/*
 * Drives the horizontal character strip by moving its RectTransform's offsetMin.x, where a snap
 * point p corresponds to an offset of -p. Dragging moves the strip with the pointer; releasing
 * turns the last event's movement into a fling velocity that decays each frame until it drops
 * below 100, after which Update eases the strip toward the nearest snap point. Update also pins
 * the offset between the first and last snap points, so SnapPoints must hold at least one entry
 * before the first Update.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Alrenix.Module.Character
{
    public class CharacterSelectScroll : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Target offset, zero or negative, that Update eases toward when no fling is running.
        /// </summary>
        private float destination;
        /// <summary>
        /// Pointer x at the previous drag event.
        /// </summary>
        private float pos;
        /// <summary>
        /// Fling speed in units per second; a positive value moves the strip left.
        /// </summary>
        private float vel;
        private RectTransform rectTransform;
        private bool isDragging;
        /// <summary>
        /// True from drag start until the fling slows below 100.
        /// </summary>
        private bool isMoving;
        public List<float> SnapPoints;

        /// <summary>
        /// Returns the offset (-snap) nearest to x; ties go to the earlier snap and an empty list
        /// gives 0. Example: snaps 0, 400, 900 and x = -700 give distances 700, 300 and 200, so
        /// -900.
        /// </summary>
        public float GetNearestX(float x)
        {
            float dist = 1e35f;
            float pos = 0f;
            for (int i = 0; i < SnapPoints.Count; i++)
            {
                float diff = Mathf.Abs(-SnapPoints[i] - x);
                if (diff < dist)
                {
                    dist = diff;
                    pos = -SnapPoints[i];
                }
            }

            return pos;
        }

        /// <summary>
        /// Same search, returning the snap index instead, or -1 for an empty list.
        /// </summary>
        public int GetNearestID(float x)
        {
            float dist = 1e35f;
            int pos = -1;
            for (int i = 0; i < SnapPoints.Count; i++)
            {
                float diff = Mathf.Abs(-SnapPoints[i] - x);
                if (diff < dist)
                {
                    dist = diff;
                    pos = i;
                }
            }

            return pos;
        }

        // Go to the snap point of the character ID
        public void GoToCharacterID(int id, bool instant = false)
        {
            // Clamped between 0 and the last snap's offset. Without instant, the strip gets there
            // only through the easing in Update while no fling runs.
            destination = -SnapPoints[id];
            if (destination > 0)
            {
                destination = 0;
            }
            else if (destination < -SnapPoints[SnapPoints.Count - 1])
            {
                destination = -SnapPoints[SnapPoints.Count - 1];
            }

            if(instant)
            {
                // Fetched here because this can run from Reload before the first Update has cached
                // it.
                if(rectTransform == null)
                {
                    rectTransform = GetComponent<RectTransform>();
                }
                rectTransform.offsetMin = new Vector2(destination, rectTransform.offsetMin.y);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            isDragging = true;
            isMoving = true;
            pos = eventData.position.x;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Moving the pointer right makes deltaPos negative and shifts the offset right by the
            // same amount, so the strip follows the pointer.
            float deltaPos = pos - eventData.position.x;
            rectTransform.offsetMin = rectTransform.offsetMin - new Vector2(deltaPos, 0f);
            pos = eventData.position.x;
            isDragging = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            float deltaPos = pos - eventData.position.x;
            // The velocity comes only from the last event's movement divided by the frame time.
            vel = deltaPos / Time.deltaTime;
            isDragging = false;
        }

        void SetDestination()
        {
            destination = GetNearestX(rectTransform.offsetMin.x);

            // Clamp destination
            if (destination > 0)
            {
                destination = 0;
            }
            else if (destination < -SnapPoints[SnapPoints.Count - 1])
            {
                destination = -SnapPoints[SnapPoints.Count - 1];
            }
        }

        void Update()
        {
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }

            // Out-of-range offsets are pinned to the nearest end and the fling stopped before
            // anything else, even during a drag.
            if (-rectTransform.offsetMin.x < SnapPoints[0])
            {
                rectTransform.offsetMin = new Vector2(-SnapPoints[0], rectTransform.offsetMin.y);
                vel = 0f;
                return;
            }

            if (-rectTransform.offsetMin.x > SnapPoints[SnapPoints.Count - 1])
            {
                rectTransform.offsetMin = new Vector2(-SnapPoints[SnapPoints.Count - 1], rectTransform.offsetMin.y);
                vel = 0f;
                return;
            }

            if (isDragging)
            {
                return;
            }

            if (!isMoving)
            {
                // Moves a tenth of the remaining distance each frame; example: at -500 aiming for
                // -400 the offset becomes -490.
                float smoothPos = rectTransform.offsetMin.x * 0.9f + destination * 0.1f;
                rectTransform.offsetMin = new Vector2(smoothPos, rectTransform.offsetMin.y);
            }
            else
            {
                // Recomputed on every fling frame, so the destination ends up as the snap nearest
                // to where the strip slows down.
                SetDestination();

                // The decay is applied per frame, not per second.
                vel *= 0.9f;
                if (Mathf.Abs(vel) < 100f)
                {
                    isMoving = false;
                    SetDestination();
                }

                rectTransform.offsetMin -= new Vector2(vel * Time.deltaTime, 0f);
            }
        }
    }
}
