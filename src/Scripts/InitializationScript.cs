/*
 * Runs one-time app startup on the first instance to wake: the static flag survives scene loads,
 * so later instances skip it. It creates the analytics object, starts DOTween and gives GameData
 * to the game manager.
 */
using Commons.Unity.UI;
using DG.Tweening;
using Game.Model;
using UnityEngine;

namespace Scripts
{
    public sealed class InitializationScript : MonoBehaviour
    {
        private static bool initialized;
        public GameData GameData;
        public OnScreenLogger OnScreenLogger;
        public bool EnableOnScreenLogger;

        // 3rd Party
        public GameObject GoogleAnalyticsPrefab;

        private void Awake()
        {
            if (!initialized)
            {
                initialized = true;

                if (GoogleAnalyticsPrefab != null)
                    Instantiate(GoogleAnalyticsPrefab);

                DOTween.Init();
                Game.Services.Services.Current.GameManager.OnGameDataLoaded(GameData);
            }
        }
    }
}
