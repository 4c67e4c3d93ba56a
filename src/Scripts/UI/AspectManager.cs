/*
 * Adapts a canvas to screens whose width/height ratio is under 0.55, and leaves wider screens
 * untouched. Awake measures the ratio. Below the threshold it makes the canvas scaler match width,
 * sets the aspect fitter, scales backgrounds by height/1920, lowers the listed rects and heightens
 * the close footer. Subclasses override Awake and call this first, so the ratio is ready for their
 * own adjustments.
 */
namespace Scripts.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class AspectManager : MonoBehaviour
    {
        protected float ratio;

        protected const float ratioToSwitch = 0.55f;
        protected const float moveLowerAmountDefault = 70f;
        protected const float moveLowerAmountIphoneX = 100f;
        protected const float closeFooterAddedHeight = 60f;

        public CanvasScaler canvasScaler;
        public GameObject[] backgrounds;
        public AspectRatioFitter aspectRatioFitter;
        public RectTransform[] objectsToMoveLower;
        public bool keepHeight;
        public RectTransform closeFooter;

        protected float moveLowerAmount;

        /// <summary>
        /// Never set, so the default-device amounts are used.
        /// </summary>
        protected bool deviceIsIphoneX;

        /// <summary>
        /// These statics are shared by every AspectManager and subclass, so a change affects every
        /// Awake that runs after it.
        /// </summary>
        public static float footerAdjusterNonIphoneX = 800f;
        public static float footerAdjusterIphoneX = 800f;

        public float Ratio
        {
            get
            {
                return this.ratio;
            }
        }

        public virtual void Awake()
        {
            this.ratio = (float)Screen.width / (float)Screen.height;
            if (this.ratio < ratioToSwitch)
            {
                this.moveLowerAmount = deviceIsIphoneX ? moveLowerAmountIphoneX : moveLowerAmountDefault;
                if (this.canvasScaler != null)
                {
                    // A value of 0 makes the scaler match width only.
                    this.canvasScaler.matchWidthOrHeight = 0;
                }

                if (this.aspectRatioFitter != null)
                {
                    this.aspectRatioFitter.aspectRatio = this.ratio;
                }

                if (this.backgrounds != null)
                {
                    // At 2340 pixels high the scale is 1.21875. It multiplies the existing scale,
                    // so running this again compounds it.
                    float scale = (float)Screen.height / 1920;
                    for (int i = 0; i < this.backgrounds.Length; i++)
                    {
                        this.backgrounds[i].transform.localScale = new Vector3(this.backgrounds[i].transform.localScale.x * scale, this.backgrounds[i].transform.localScale.y * scale, 1);
                    }
                }

                if (this.objectsToMoveLower != null)
                {
                    for (int i = 0; i < this.objectsToMoveLower.Length; i++)
                    {
                        // Both branches pull the top edge down by moveLowerAmount, 70 units by
                        // default. Only rects not anchored at the bottom can keep their height, by
                        // growing sizeDelta by the same amount.
                        if (this.objectsToMoveLower[i].anchorMin.y == 0f)
                        {
                            this.objectsToMoveLower[i].offsetMax = new Vector2(this.objectsToMoveLower[i].offsetMax.x, this.objectsToMoveLower[i].offsetMax.y - this.moveLowerAmount);
                        }
                        else
                        {
                            this.objectsToMoveLower[i].offsetMax = new Vector2(this.objectsToMoveLower[i].offsetMax.x, this.objectsToMoveLower[i].offsetMax.y - this.moveLowerAmount);
                            if (this.keepHeight)
                            {
                                this.objectsToMoveLower[i].sizeDelta = new Vector2(this.objectsToMoveLower[i].sizeDelta.x, this.objectsToMoveLower[i].sizeDelta.y + this.moveLowerAmount);
                            }
                        }
                    }
                }

                if (this.closeFooter != null)
                {
                    // Adds a fixed 60 units of height.
                    this.closeFooter.sizeDelta = new Vector2(this.closeFooter.sizeDelta.x, this.closeFooter.sizeDelta.y + closeFooterAddedHeight);
                }
            }
        }
    }   
}
