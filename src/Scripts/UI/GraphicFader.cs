/*
 * Fades a UI graphic by its distance from a reference transform. Each frame the squared distance
 * is divided by MaxSquareMagnitude, capped at 1, mapped through FadeCurve and applied instantly as
 * the alpha.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    [RequireComponent(typeof(Graphic))]
    public class GraphicFader : MonoBehaviour
    {
        public Transform ZeroPosition;
        public float MaxSquareMagnitude;
        public AnimationCurve FadeCurve;
        public float alpha;
        private Graphic graphic;

        private void OnEnable()
        {
            graphic = GetComponent<Graphic>();
        }

        private void Update()
        {
            if (graphic != null)
            {
                // With MaxSquareMagnitude 100 and a distance of 5, the curve input is 25 / 100 =
                // 0.25.
                var distanceMagnitude = Mathf.Min(1, (transform.position - ZeroPosition.position).sqrMagnitude / MaxSquareMagnitude);
                alpha = FadeCurve.Evaluate(distanceMagnitude);
                graphic.CrossFadeAlpha(alpha, 0, true);
            }
        }
    }
}
