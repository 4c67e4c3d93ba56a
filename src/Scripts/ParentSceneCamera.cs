/*
 * On Awake, points this object's canvas at the main camera, or at a camera instantiated from
 * CameraPrefab when there is no main camera.
 */
using UnityEngine;

namespace Scripts
{
    [RequireComponent(typeof(Canvas))]
    public class ParentSceneCamera : MonoBehaviour
    {
        public GameObject CameraPrefab;

        private Canvas canvas;

        protected virtual void Awake()
        {
            canvas = GetComponent<Canvas>();
            var camera = Camera.main ?? Instantiate(CameraPrefab).GetComponent<Camera>();
            canvas.worldCamera = camera;
        }
    }
}
