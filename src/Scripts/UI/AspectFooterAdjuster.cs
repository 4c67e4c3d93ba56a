/*
 * On screens narrower than a 0.55 width/height ratio, raises the bottom edge of adjustedObject in
 * proportion to how far the ratio falls below it.
 */
namespace Scripts.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class AspectFooterAdjuster : MonoBehaviour
    {
        public RectTransform adjustedObject;

        private const float ratioToSwitch = 0.55f;

        void Awake()
        { 
            bool deviceIsIphoneX = false;
            
            float ratio = (float)Screen.width / (float)Screen.height;
            if (ratio < ratioToSwitch)
            {
                // The local flag is false, so the factor is footerAdjusterNonIphoneX + 10, which
                // is 810 by default. At 1080×2340 the ratio is about 0.4615, and the edge rises by
                // about (0.55 − 0.4615) × 810 ≈ 71.7 units.
                float footerAdjusterValue = (deviceIsIphoneX ? AspectManager.footerAdjusterIphoneX : AspectManager.footerAdjusterNonIphoneX) + 10;
                this.adjustedObject.offsetMin = new Vector2(this.adjustedObject.offsetMin.x, this.adjustedObject.offsetMin.y + (ratioToSwitch - ratio) * footerAdjusterValue);
            }
        }
    }
}
