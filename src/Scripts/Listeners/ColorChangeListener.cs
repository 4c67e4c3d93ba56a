/*
 * Callback given the new and old Color when a color changes.
 */
using UnityEngine;


namespace Scripts.Listeners
{
    public interface ColorChangeListener
    {
        void ColorChanged(Color newColor, Color oldColor);
    }
}
