/*
 * Fades a background CanvasGroup over one second and can slide the view with animator triggers.
 * StartTransition only runs while the object is active, and it runs the optional callback once the
 * fade ends. When enabled, it subscribes to scene changes and fades the background out. When
 * disabled, it stops all its coroutines and unsubscribes.
 */
using UnityEngine;
using System.Collections;
using Game.Services;

namespace Scripts.UI
{
	public class SmoothScreenTransition : MonoBehaviour 
	{
		private const float duration = 1f;

		public CanvasGroup background;

		private SceneManager sceneManager;
		private Coroutine backgroundTransitionRoutine;
		Animator animator;

		void Awake() 
		{
			sceneManager = Services.Current.SceneManager;
			animator = GetComponent <Animator> ();
		}

		public void StartTransition(bool moveToTheRight, bool showBackground, System.Action callback = null) 
		{
			if (gameObject.activeSelf) {
				backgroundTransitionRoutine =
					StartCoroutine(BackgroundTransition(showBackground, callback));
			}
		}

		IEnumerator BackgroundTransition(bool show, System.Action callback) 
		{
			float startAlpha = show ? 0f : 1f;
			float endAlpha = show ? 1f : 0f;
			float direction = show ? 1f : -1f;
			float startTime = Time.time;
			float timer = 0;

			// Alpha follows real elapsed Time.time: 0.25 s into a fade-in gives 0.25. The callback
			// runs after the first frame at which one second has passed.
			while (timer < duration) {
				timer = Time.time - startTime;

				background.alpha =
					show
					? timer / duration
					: 1f - (timer / duration);

				yield return new WaitForEndOfFrame();
			}

			if (callback != null)
				callback();

			yield return null;
		}

		void OnDisable() 
		{
			StopAllCoroutines();
			sceneManager.OnSceneChanged -= OnSceneChanged;
		}

		void OnEnable() 
		{
			sceneManager.OnSceneChanged += OnSceneChanged;

			// With show false, this fades the background from 1 to 0.
			StartTransition(true, false);
		}

		void OnSceneChanged(Scene oldScene, Scene newScene) {
			if (oldScene != newScene) {
				Debug.Log("NOVE SCENE SO NA SCENI, YO! " + oldScene.ToString() + " TimeScale: " + Time.timeScale );
			}
		}
		public void MoveToRight() {
			Debug.Log ("MOVE TO FCKING RIGHT");
			animator.enabled = false;
			animator.enabled = true;
			// The opposite trigger is cleared so a pending one cannot fire after this one.
			animator.ResetTrigger ("left");
			animator.SetTrigger ("right");
		}
		public void MoveToLeft() {
			animator.enabled = false;
			animator.enabled = true;
			animator.ResetTrigger ("right");
			animator.SetTrigger ("left");
		}
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
	}
}
