/*
 * Moves a spawned object from another object's position to a target point, along either a straight
 * eased path or a randomized four-point Bezier curve taken from a BezierCurve on the same
 * GameObject. Init records the start and target, builds the curve when linearMovement is false,
 * and activates the object. Update then steps it each frame until it is within 0.2 units of the
 * target. On arrival it plays FinishSound, invokes FinishMoveToTarget and clears actived, and the
 * following Update destroys the GameObject.
 */
using UnityEngine;
using System;

namespace Eltanix
{
    public class Ben10ExperienceObject : MonoBehaviour
    {
        /// <summary>
        /// Invoked once when the object reaches the target, just before it deactivates; may be left
        /// null.
        /// </summary>
        public Action FinishMoveToTarget;

        public bool linearMovement = true;
        public float speed = 1;
        public float duration = 1.5f;
        private float lerpTime = 1f;
        protected Vector3 source;
        protected Vector3 target;
        protected bool actived;
        protected BezierCurve movementCurve;
        protected float movementProgress = 0f;
        private float currentLerpTime;
        public Vector2 durationRange;
        public Vector2 firstPointOffset;
        public Vector2 secondPointOffset;
        private float index;

        public AudioClip FinishSound;
        public AudioClip SpawnSound;

        public void Init(GameObject _sourceObject, Vector3 _target, UnityEngine.Camera _UICamera)
        {
            source = _sourceObject.transform.position;
            target = _target;
            // For the curve path, points[1] is pushed left of and below the source by random
            // amounts from firstPointOffset and secondPointOffset. points[2] sits one unit left of
            // and one unit above points[1], and duration is re-rolled from durationRange, so each
            // object arcs differently. Needs a BezierCurve component with at least four points.
            if (!linearMovement)
            {
                movementCurve = GetComponent<BezierCurve>();
                movementCurve.points[0] = source;
                movementCurve.points[1] = new Vector3(source.x - UnityEngine.Random.Range(firstPointOffset.x, firstPointOffset.y), source.y - UnityEngine.Random.Range(secondPointOffset.x, secondPointOffset.y), source.z);
                movementCurve.points[2] = new Vector3(movementCurve.points[1].x - 1, movementCurve.points[1].y + 1, source.z);
                movementCurve.points[3] = target;
                movementProgress = 0;
                duration = UnityEngine.Random.Range(durationRange.x, durationRange.y);
            }
            Activate();
        }

        void Activate()
        {
            gameObject.SetActive(true);
            actived = true;
        }

        void OnDestroy()
        {
            actived = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (actived)
            {
                // speed is the total time in seconds for the linear move, so a larger speed makes
                // the move slower.
                lerpTime = speed;
                Vector3 currentPos = this.transform.position;

                if (Vector3.Distance(currentPos, target) > 0.2f)
                {
                    if (linearMovement)
                    {
                        currentLerpTime += Time.deltaTime;
                        if (currentLerpTime > lerpTime)
                        {
                            currentLerpTime = lerpTime;
                        }
                        float perc = currentLerpTime / lerpTime;
                        // Ease-in curve: at half the time, perc = 1 - cos(0.5 * pi/2) ≈ 0.29, so
                        // the object has covered about 29% of the distance and speeds up toward
                        // the end.
                        perc = 1.0f - Mathf.Cos(perc * Mathf.PI * 0.5f);
                        index += Time.deltaTime;
                        this.transform.position = Vector3.Lerp(source, target, perc);
                    }
                    else
                    {
                        currentLerpTime += Time.deltaTime;
                        if (currentLerpTime > lerpTime)
                        {
                            currentLerpTime = lerpTime;
                        }
                        // Curve progress grows by frame time over the rolled duration and is
                        // clamped to 1, the curve's end point at the target; for example, duration
                        // 2 at 60 fps adds about 0.0083 per frame.
                        movementProgress += Time.deltaTime / duration;
                        if (movementProgress > 1f)
                        {
                            movementProgress = 1;
                        }
                        Vector3 pos = movementCurve.GetPoint(movementProgress);
                        this.transform.localPosition = pos;
                    }
                }
                else
                {
                    PlayFinishSound();

                    if (FinishMoveToTarget != null)
                        FinishMoveToTarget();

                    actived = false;
                }
            }
            else
            {
                // Any frame with actived false destroys the GameObject, including frames where
                // Init was never called.
                Destroy(this.gameObject);
            }
        }

        protected void PlaySpawnSound()
        {
            if (SpawnSound != null)
                Ben10GameManager.Instance.SoundManager.PlaySound(SpawnSound);
        }

        protected void PlayFinishSound()
        {
            if (FinishSound != null)
                Ben10GameManager.Instance.SoundManager.PlaySound(FinishSound);
        }
    }
}
