/*
 * Lets a component react to color changes sent by other behaviours. The generic base caches a
 * component of type T on Awake, subscribes itself to each listed publisher on enable and
 * unsubscribes on disable. Subclasses implement ColorChanged; the camera subclass copies the new
 * color into its camera's background.
 */
using Commons;
using UnityEngine;

namespace Scripts.Listeners
{
    [RequireComponent(typeof(Camera))]
    public sealed class CameraColorChangeListener : ColorChangeListenerBase<Camera> 
    {
        public override void ColorChanged(Color newColor, Color oldColor) { colorChangeTarget.backgroundColor = newColor; }
    }
    
    public abstract class ColorChangeListenerBase<T> : MonoBehaviour, ColorChangeListener
    {
        public MonoBehaviour[] colorChangePublishers;
        
        protected T colorChangeTarget;
        /// <summary>
        /// Caches the target once. For the camera subclass, RequireComponent makes sure this lookup
        /// finds a Camera.
        /// </summary>
        protected internal void Awake() { colorChangeTarget = GetComponent<T>(); }
        protected internal void OnEnable() 
        {
            for (var i = 0; i < colorChangePublishers.Length; i++)
            {
                var colorChangePublisher = colorChangePublishers[i];
                // Null entries and entries that do not implement Publisher<ColorChangeListener>
                // are skipped silently, so the Inspector array may hold any behaviours.
                if (colorChangePublisher is Publisher<ColorChangeListener>)
                    (colorChangePublisher as Publisher<ColorChangeListener>).Subscribe(this);
            }
        }
        protected internal void OnDisable() 
        {
            for (var i = 0; i < colorChangePublishers.Length; i++)
            {
                var colorChangePublisher = colorChangePublishers[i];
                if (colorChangePublisher is Publisher<ColorChangeListener>)
                    (colorChangePublisher as Publisher<ColorChangeListener>).UnSubscribe(this);
            }
        }
        public abstract void ColorChanged(Color newColor, Color oldColor);
    }
}
