/*
 * Base for buttons that show a Unity Ads video. Each frame it enables the subclass's button only
 * when the placement is ready. It shows the ad when the subclass calls ShowAdPlacement and
 * forwards the result to onVideoShowResult listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Controls.VideoAdsButton
{
    [Serializable]
    public class VideoShowResult : UnityEvent<ShowResult>
    {
    }

    public abstract class BaseVideoAdsButton : MonoBehaviour
    {
        public VideoShowResult onVideoShowResult;

        [Tooltip("Optional placement identifier.")]
        public string PlacementId = "rewardedVideo";

        protected abstract void SetInteractable(bool value);

        void Update()
        {
            // An empty inspector value is turned into null before it is passed to the
            // Advertisement calls.
            if (string.IsNullOrEmpty(PlacementId))
                PlacementId = null;

            bool adsReady = Advertisement.IsReady(PlacementId);

            SetInteractable(adsReady);
        }

        protected void ShowAdPlacement()
        {
            if (string.IsNullOrEmpty(PlacementId))
                PlacementId = null;

            var options = new ShowOptions {resultCallback = HandleShowResult};
            Advertisement.Show(PlacementId, options);
        }

        void HandleShowResult(ShowResult result)
        {
            if (onVideoShowResult != null)
                onVideoShowResult.Invoke(result);
        }
    }
}
