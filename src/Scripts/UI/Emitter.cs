/*
 * Spawns a stream of currency items that fly from a start transform to an end transform inside a
 * container. StartEmitting cancels any running emission and old items, applies a speed preset for
 * the emitting level and runs StartEmittingItems. That coroutine instantiates currencyPrefab every
 * timeBetweenSpawns seconds for timeEmitting seconds and hands each item its positions and
 * timings. Without a header effect, it waits for the last item to land, then calls onComplete and
 * DisableEmitter after delayEmitterDisable; with one, this class does not end the emission itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI {
    public class Emitter : MonoBehaviour {
        [Header("Reference Bindings")]
        public GameObject currencyPrefab;
        public Transform emittedItemsContainer;
        public Text poppingText;

        [Header("Start and End positions")]
        public Transform startPositionObject;
        public Transform endPositionObject;
        /// <summary>
        /// Added to the start point only when the point comes from the start transform's world
        /// position, not in the local case.
        /// </summary>
        public Vector3 startOffset;

        [Range(0, 1)] public float startPositionRandomizer;
        [Range(0, 1)] public float endPositionRandomizer;

        [Header("Emitter Behaviour"), Range(0.5f, 100f)]
        public float timeEmitting = 1.2f;

        [Range(0.01f, 0.1f)]
        public float timeBetweenSpawns = 0.05f;

        [Range(0, 1f)]
        public float timeSpawnAnimation = 0.8f;

        [Range(0.1f, 3)]
        public float timeFly = 1.0f;

        [Range(-500, 500)]
        public float trajectory = 200;

        [Range(0, 1)]
        public float trajectoryRandomness = 0.2f;

        [Header("Additional Info")]
        public float delayEmitterDisable;

        /// <summary>
        /// When true, the start transform's localPosition is used as it is. StartEmitting clears
        /// the flag whenever a start transform is passed.
        /// </summary>
        protected bool startPositionIsLocal;
        /// <summary>
        /// Captured in Start. While it is 0, DisableEmitter leaves the font size alone.
        /// </summary>
        protected int defaultFontSize;

        void Start()
        {
            if (poppingText != null)
                defaultFontSize = poppingText.fontSize;
        }

        /// <summary>
        /// Any emission in progress is stopped and its items destroyed first, so a new call
        /// restarts the effect instead of overlapping it. A null startPositionObject keeps the
        /// current one.
        /// </summary>
        public virtual void StartEmitting(int currencyStartAmount, int currencyReceivedAmount, Transform startPositionObject, Vector3 endPositionModifier, int emittingLevel, Animator animator, bool showHeaderEffect = true, Action onComplete = null)
        {
            StopAllCoroutines();
            DestroyExistingItems();
            if (startPositionObject != null)
            {
                this.startPositionObject = startPositionObject;
                startPositionIsLocal = false;
            }
            SetEmittingLevelBehaviour(emittingLevel);
            StartCoroutine(StartEmittingItems(animator, endPositionModifier, showHeaderEffect, onComplete));
        }

        /// <summary>
        /// Levels 1 to 6 lengthen the emission and shorten the spawn gap: level 1 spawns roughly
        /// 0.9 / 0.055 ≈ 16 items and level 6 about 1.5 / 0.02 = 75. Level 10 is a short, dense
        /// burst of about 25. Any other level leaves the current values unchanged.
        /// </summary>
        public void SetEmittingLevelBehaviour(int level)
        {
            switch(level)
            {
                case 1:
                    timeEmitting = 0.9f;
                    timeBetweenSpawns = 0.055f;
                    timeSpawnAnimation = 0.12f;
                    timeFly = 0.65f;
                    break;
                case 2:
                    timeEmitting = 1.05f;
                    timeBetweenSpawns = 0.04f;
                    timeSpawnAnimation = 0.12f;
                    timeFly = 0.65f;
                    break;
                case 3:
                    timeEmitting = 1.2f;
                    timeBetweenSpawns = 0.032f;
                    timeSpawnAnimation = 0.12f;
                    timeFly = 0.65f;
                    break;
                case 4:
                    timeEmitting = 1.25f;
                    timeBetweenSpawns = 0.027f;
                    timeSpawnAnimation = 0.12f;
                    timeFly = 0.65f;
                    break;
                case 5:
                    timeEmitting = 1.35f;
                    timeBetweenSpawns = 0.023f;
                    timeSpawnAnimation = 0.12f;
                    timeFly = 0.65f;
                    break;
                case 6:
                    timeEmitting = 1.5f;
                    timeBetweenSpawns = 0.02f;
                    timeSpawnAnimation = 0.12f;
                    timeFly = 0.65f;
                    break;
                case 10:
                    timeEmitting = 0.5f;
                    timeBetweenSpawns = 0.02f;
                    timeSpawnAnimation = 0.12f;
                    timeFly = 0.65f;
                    break;
            }
        }

        protected IEnumerator StartEmittingItems(Animator animator, Vector3 endPositionModifier, bool showHeaderEffect, Action onComplete)
        {
            float timeStart = Time.time;
            float timer = 0;

            // Spawning begins after the current frame has rendered, and the Flash trigger is set
            // at that same moment.
            yield return new WaitForEndOfFrame();

            if (animator != null)
            {
                animator.SetTrigger("Flash");
            }

            while (timer < timeEmitting)
            {
                Vector3 startPositionDelocalized;
                if (startPositionIsLocal)
                {
                    startPositionDelocalized = startPositionObject.transform.localPosition;
                }
                else
                {
                    // Converts the world position of the start transform into the local space of
                    // endPositionObject and adds startOffset.
                    startPositionDelocalized = endPositionObject.InverseTransformPoint(startPositionObject.position) + startOffset;
                }

                GameObject currencyItem = Instantiate(currencyPrefab);
                // Init then takes over localPosition, setting it every frame of the item's
                // animation.
                currencyItem.transform.SetParent(emittedItemsContainer);
                currencyItem.GetComponent<EmittedItem>().Init(startPositionDelocalized, endPositionObject.localPosition + endPositionModifier, startPositionRandomizer, endPositionRandomizer, trajectory, trajectoryRandomness, timeSpawnAnimation, timeFly);
                yield return new WaitForSeconds(timeBetweenSpawns);
                // Elapsed time is read from Time.time rather than added up from the waits, so the
                // number of items depends on the real frame timing.
                timer = Time.time - timeStart;
            }
            // A header effect ends the emission itself; without one, the emitter is disabled
            // once the last coin has landed.
            if (!showHeaderEffect)
            {
                // timeSpawnAnimation + timeFly is how long the last spawned item takes to land.
                yield return new WaitForSeconds(timeSpawnAnimation + timeFly);
                StartCoroutine(DisableEmitterWithDelay(onComplete));
            }
            yield return null;
        }

        public void SetStartPosition(Transform newPositionObject)
        {
            startPositionObject = newPositionObject;
        }

        protected IEnumerator DisableEmitterWithDelay(Action onComplete)
        {
            // onComplete runs before DisableEmitter. The StopAllCoroutines inside DisableEmitter
            // also ends this coroutine.
            yield return new WaitForSeconds(delayEmitterDisable);
            if (onComplete != null) onComplete();
            DisableEmitter();
            yield return null;
        }

        protected void DestroyExistingItems()
        {
            // Destroy takes effect at the end of the frame, so the children stay in the container
            // until then.
            foreach (Transform child in emittedItemsContainer) Destroy(child.gameObject);
        }

        public virtual void DisableEmitter() {
            DestroyExistingItems();
            StopAllCoroutines();

            // The font size is restored only if Start captured a positive size.
            if (defaultFontSize > 0 && poppingText != null)
                poppingText.fontSize = defaultFontSize;
        }
    }
}
