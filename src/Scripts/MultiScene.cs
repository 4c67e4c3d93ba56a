/*
 * Lets one additively loaded scene be shown and hidden by a MultiSceneManager. In Awake, when a
 * manager exists and the game is playing, the scene hides its root and registers under its Scene
 * key. Otherwise it shows itself at once, so it also works without a manager. The manager then
 * calls OnSwitchedTo and OnSwitchedFrom, which slide the root with its SmoothScreenTransition when
 * one is present and enabled. OnDestroy removes the registration again.
 */
using Scripts.UI;
using Game.Services;
using UnityEngine;

namespace Scripts
{
    public class MultiScene : MonoBehaviour, ISwitchable
    {
        [Header("Multi Scene")] public Scene Scene;
        public GameObject SceneRoot;
        public GameObject EventSystemPrefab;

        protected MultiSceneManager multiSceneManager;

        protected virtual void Awake()
        {
            multiSceneManager = FindObjectOfType<MultiSceneManager>();
            if (multiSceneManager != null && Application.isPlaying)
            {
                // The root stays hidden until the manager calls OnSwitchedTo, either in its Start
                // once pending loads finish or on a later switch.
                SceneRoot.SetActive(false);
                multiSceneManager.Register(Scene, this);
            }
            else
            {
                // With no manager to drive it, the scene activates its own root here, going
                // through the same path a switch would use.
                OnSwitchedTo();
            }
        }

        protected virtual void OnDestroy()
        {
            if (multiSceneManager != null)
            {
                multiSceneManager.Unregister(Scene, this);
            }
        }

        public void OnSwitchedTo()
        {
            SceneRoot.SetActive(true);
            // The transition runs only if the component exists and is enabled; otherwise
            // activating the root is the whole effect.
            if (SceneRoot.GetComponent<SmoothScreenTransition>() != null && SceneRoot.GetComponent<SmoothScreenTransition>().enabled)
            {
                // No completion callback is passed because the root is already active and stays
                // so.
                SceneRoot.GetComponent<SmoothScreenTransition>().StartTransition(moveToTheRight: true, showBackground: true, null);
                SceneRoot.GetComponent<SmoothScreenTransition>().MoveToRight();
            }
        }

        public void OnSwitchedFrom()
        {

            if (SceneRoot.GetComponent<SmoothScreenTransition>() != null)
            {
                if (SceneRoot.GetComponent<SmoothScreenTransition>().enabled)
                {
                    // The root is deactivated only in the transition's completion callback, so the
                    // slide-out stays visible until it ends.
                    SceneRoot.GetComponent<SmoothScreenTransition>().StartTransition(moveToTheRight: false, showBackground: false, delegate
                    {
                        SceneRoot.SetActive(false);
                    });
                    SceneRoot.GetComponent<SmoothScreenTransition>().MoveToLeft();
                }
                else
                {
                    // Without an enabled transition, the root hides immediately, as in the branch
                    // below.
                    SceneRoot.SetActive(false);
                }
            }
            else
            {
                SceneRoot.SetActive(false);
            }
        }
    }
}
