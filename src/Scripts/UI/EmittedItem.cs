/*
 * Animates one emitted currency icon through three chained coroutines. Init randomizes the start
 * and end points and starts SpawnCoin, which pops the icon in at the start point. MoveCoin then
 * flies it along a sine arc to the end point, fading CurrencyImage out while CurrencyWhiteImage
 * fades in. Last, the object is destroyed, either at once or after DelayDestroyInSeconds with both
 * images hidden. Nothing runs until Init is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI {
    public class EmittedItem : MonoBehaviour
    {

        public Image CurrencyImage;
        public Image CurrencyWhiteImage;
        /// <summary>
        /// Restored on CurrencyImage after the spawn phase. Its RGB is also kept while the icon
        /// fades during flight.
        /// </summary>
        public Color CurrencyDefaultColor = new Color(1, 1, 1, 1);

        /// <summary>
        /// With 0, the item is destroyed 0.05 s after landing. Any other value first hides both
        /// images, then waits that many seconds.
        /// </summary>
        public float DelayDestroyInSeconds;

        private Vector3 startPosition;
        private Vector3 endPosition;

        private float startPositionRandomizer;
        private float endPositionRandomizer;

        private float trajectory;
        /// <summary>
        /// The default of 0.2 is replaced by the argument passed to Init.
        /// </summary>
        private float trajectoryRandomness = 0.2f;

        private float timeSpawnAnimation;
        private float timeFly;

        /// <summary>
        /// Each randomizer is clamped to 0..1 and scales a random offset. The start point moves up
        /// to ±90 in x and ±30 in y, and the end point up to ±30 in both; a start randomizer of
        /// 0.5, for example, allows up to ±45 in x. The z value is kept unchanged.
        /// </summary>
        public void Init(Vector3 startPosition, Vector3 endPosition, float startPositionRandomizer, float endPositionRandomizer, float trajectory, float trajectoryRandomness, float timeSpawnAnimation, float timeFly) {
            this.startPosition = new Vector3(startPosition.x + Random.Range(-90.0f, 90.0f) * Mathf.Clamp01(startPositionRandomizer), startPosition.y + Random.Range(-30.0f, 30.0f) * Mathf.Clamp01(startPositionRandomizer), startPosition.z);
            this.endPosition = new Vector3(endPosition.x + Random.Range(-30.0f, 30.0f) * Mathf.Clamp01(endPositionRandomizer), endPosition.y + Random.Range(-30.0f, 30.0f) * Mathf.Clamp01(endPositionRandomizer), endPosition.z);

            this.startPositionRandomizer = startPositionRandomizer;
            this.endPositionRandomizer = endPositionRandomizer;
            this.trajectoryRandomness = trajectoryRandomness; 

            this.trajectory = trajectory;

            this.timeSpawnAnimation = timeSpawnAnimation;
            this.timeFly = timeFly;
            StartCoroutine(SpawnCoin());
        }

        private IEnumerator SpawnCoin()
        {
            float timer = 0;
            CurrencyWhiteImage.color = new Color(1, 1, 1, 0);
            while (timer < timeSpawnAnimation)
            {
                timer += Time.deltaTime;
                // Scale follows a sine of the phase progress: it starts at 0.1 and peaks at 0.6
                // when 4.64 × progress reaches π/2, about a third of the way through.
                float scale = 0.1f + Mathf.Sin((timer / timeSpawnAnimation) * 4.64f) / 2.0f;
                transform.localScale = new Vector3(scale, scale, scale);

                // startPosition itself is shifted every frame, so the offsets add up: the icon
                // moves down in the first half and back up in the second. The point it ends on is
                // where MoveCoin starts the flight.
                startPosition = new Vector3(startPosition.x, startPosition.y - Mathf.Sin((timer / timeSpawnAnimation) * 6.28f) * 20, startPosition.z);
                transform.localPosition = startPosition;

                // Alpha rises linearly with progress. After the loop, the colour is replaced by
                // CurrencyDefaultColor.
                CurrencyImage.color = new Color(1, 1, 1, (timer) / timeSpawnAnimation);
                
                yield return null;
            }
            CurrencyImage.color = CurrencyDefaultColor;
            CurrencyWhiteImage.color = new Color(1, 1, 1, 0);
            StartCoroutine(MoveCoin());
        }

        private IEnumerator MoveCoin()
        {
            float timer = 0;
            // Arc height is trajectory plus a random ±300 × trajectoryRandomness. For example, a
            // trajectory of 200 with randomness 0.2 gives a height from 140 to 260.
            float trajectoryHeight = Random.Range(-300 * trajectoryRandomness, 300 * trajectoryRandomness) + trajectory;
            
            while (timer < timeFly)
            {
                timer += Time.deltaTime;
                // Scale goes from 0.5 to 1.0 at mid-flight and back to about 0.5 at the end.
                float scale = 0.5f + Mathf.Sin((timer / timeFly) * 3.14f) / 2.0f;
                transform.localScale = new Vector3(scale, scale, scale);
                Vector3 currentPos = Vector3.Lerp(startPosition, endPosition, timer / timeFly);
                // The arc offset is zero at both ends and equals trajectoryHeight at the midpoint.
                // Lerp clamps its t as well, so the last frame sits on endPosition.
                currentPos.y += trajectoryHeight * Mathf.Sin(Mathf.Clamp01(timer / timeFly) * Mathf.PI);
                transform.localPosition = currentPos;

                // Over the last 30% of the flight, CurrencyImage alpha falls by 2.5 per unit of
                // progress, ending at 0.25, while the white image rises to 0.45.
                if ((timer / timeFly) > 0.7f) {
                    CurrencyImage.color = new Color(CurrencyDefaultColor.r, CurrencyDefaultColor.g, CurrencyDefaultColor.b, 1 - ((timer / timeFly) - 0.7f) * 2.5f);
                    CurrencyWhiteImage.color = new Color(1, 1, 1, ((timer / timeFly) - 0.70f) * 1.5f);
                }

                yield return null;
            }
            // After landing, the icon is hidden, the white image is left at 0.3 alpha, and x and y
            // get a random scale from 0.3 to 1.1.
            CurrencyImage.color = new Color(CurrencyDefaultColor.r, CurrencyDefaultColor.g, CurrencyDefaultColor.b, 0);
            CurrencyWhiteImage.color = new Color(1, 1, 1, 0.3f);
            float endScale = 0.3f + Random.Range(0, 0.8f);
            transform.localScale = new Vector3(endScale, endScale, 1);

            yield return new WaitForSeconds(0.05f);
            if (DelayDestroyInSeconds == 0)
                Destroy(gameObject);
            else
                StartCoroutine(DestroyItemWithDelay());
        }

        /// <summary>
        /// Hides both images so the object lingers unseen until it is destroyed.
        /// </summary>
        private IEnumerator DestroyItemWithDelay() {
            CurrencyImage.enabled = false;
            CurrencyWhiteImage.enabled = false;
            yield return new WaitForSeconds(DelayDestroyInSeconds);
            Destroy(gameObject);
        }
    }
}
