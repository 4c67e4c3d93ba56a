/*
 * Adds to AspectManager's narrow-screen handling by making the footer taller by (0.55 − ratio)
 * times a per-device factor. Both factors default to 800, so a ratio of 0.5 adds 40 units.
 */
namespace Scripts.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class AspectFooterManager : AspectManager
    {
        public RectTransform footer;

        public override void Awake()
        {
            // Must run first, because it computes the ratio used below.
            base.Awake();

            if (!this.deviceIsIphoneX)
            {
                if (this.ratio < ratioToSwitch)
                {
                    this.footer.sizeDelta = new Vector2(footer.sizeDelta.x, footer.sizeDelta.y + (ratioToSwitch - this.ratio) * AspectManager.footerAdjusterNonIphoneX);
                }
            }
            else
            {
                if (this.ratio < ratioToSwitch)
                {
                    this.footer.sizeDelta = new Vector2(footer.sizeDelta.x, footer.sizeDelta.y + (ratioToSwitch - this.ratio) * AspectManager.footerAdjusterIphoneX);
                }
            }
        }
    }
}
