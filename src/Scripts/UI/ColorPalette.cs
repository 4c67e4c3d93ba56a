/*
 * Holds the selected color and, on every change, passes the new and old color to each subscribed
 * ColorChangeListener. Start broadcasts the initial color to listeners already subscribed by then.
 */
using System.Collections.Generic;
using Commons;
using Scripts.Listeners;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
    public sealed class ColorPalette : MonoBehaviour, Publisher<ColorChangeListener>
    {
        public Color SelectedColor = Color.white;

        /// <summary>
        /// A set, so subscribing the same listener twice still gives one notification per change.
        /// </summary>
        private HashSet<ColorChangeListener> Listeners = new HashSet<ColorChangeListener>();

        internal void Start()
        {
            ChangeColor(SelectedColor); 
        }

        /// <summary>
        /// Only the image's color is read.
        /// </summary>
        public void ChangeColor(Image source)
        {
            ChangeColor(source.color);
        }

        private void ChangeColor(Color color)
        {
            Color oldColor = SelectedColor;
            Debug.Log("Old color: " + oldColor, this);
            Debug.Log("New color:" + color, this);

            SelectedColor = color;

            // Listeners are notified even when the new color equals the old one; subscribing or
            // unsubscribing from inside ColorChanged would modify the set during enumeration and
            // throw.
            foreach (var listener in Listeners)
            {
                listener.ColorChanged(SelectedColor, oldColor);
            }
        }

        public void Subscribe(ColorChangeListener listener)
        {
            Listeners.Add(listener);
        }

        public void UnSubscribe(ColorChangeListener listener)
        {
            Listeners.Remove(listener);
        }
    }
}
