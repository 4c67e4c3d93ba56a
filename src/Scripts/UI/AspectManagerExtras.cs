/*
 * Extends AspectManager for narrow screens by making each listed rect taller by (0.55 − ratio) ×
 * 800, minus that rect's own offset. For example, a ratio of 0.5 and an offset of 10 add 30 units.
 */
namespace Scripts.UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class AspectManagerExtras : AspectManager
    {
        public MoveLowerByValue[] moveLowerByValue;

        public override void Awake()
        {
            base.Awake();

            if (this.ratio < ratioToSwitch)
            {
                if (!this.deviceIsIphoneX)
                {
                    // Unlike the base class's arrays, this array is used without a null check, so
                    // it must be assigned.
                    for (int i = 0; i < this.moveLowerByValue.Length; i++)
                    {
                        this.moveLowerByValue[i].moveObject.sizeDelta = new Vector2(this.moveLowerByValue[i].moveObject.sizeDelta.x, this.moveLowerByValue[i].moveObject.sizeDelta.y + (ratioToSwitch - this.ratio) * AspectManager.footerAdjusterNonIphoneX - this.moveLowerByValue[i].offset);
                    }
                }
                else
                {
                    for (int i = 0; i < this.moveLowerByValue.Length; i++)
                    {
                        this.moveLowerByValue[i].moveObject.sizeDelta = new Vector2(this.moveLowerByValue[i].moveObject.sizeDelta.x, this.moveLowerByValue[i].moveObject.sizeDelta.y + (ratioToSwitch - this.ratio) * AspectManager.footerAdjusterIphoneX - this.moveLowerByValue[i].offset);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a rect with the amount subtracted from its height gain. Serializable so it can be
        /// edited in the inspector.
        /// </summary>
        [Serializable]
        public struct MoveLowerByValue
        {
            public RectTransform moveObject;
            public float offset;
        }
    }   
}
