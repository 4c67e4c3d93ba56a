namespace Scripts.UI
{
    using Game.Services;
    using UnityEngine;
    using UnityEngine.Networking;
    using System.Collections;
    using UnityEngine.UI;
    using Commons.Unity;
    using System.Collections.Generic;

    public class AvatarScript : MonoBehaviour
    {
        public string AvatarUrl = string.Empty;

        [Header("Prefab Bindings")]
        public Mask Mask;
        public Image MaskImage;
        public Sprite AvatarSprite;
        public Sprite MaskSprite;
        public RawImage AvatarImage;

        /// <summary>
        /// True while a URL's texture is neither cached nor finished downloading.
        /// </summary>
        private bool externalDownloadNeeded;

        private void OnEnable()
        {
            // Resumes a download that was deferred while the object was inactive.
            if (this.externalDownloadNeeded)
            {
                this.SetExternalAvatar(this.AvatarUrl);
            }
        }

        public void SetAvatar(string avatarUri)
        {
            // Is the avatarUri null?
            if (avatarUri == null) return;

            // A new avatar cancels an earlier download still running or waiting for OnEnable.
            this.StopAllCoroutines();
            this.externalDownloadNeeded = false;

            // Is the avatar bundled first?
            var avatarSprite = Services.Current.GameModel.Avatars.Get(avatarUri);
            // A bundled match disables the mask and RawImage, so the sprite shows unmasked.
            if (avatarSprite != null)
            {
                this.SetBundledAvatar(avatarSprite);
                return;
            }

            // Otherwise, look online.
            this.SetExternalAvatar(avatarUri);
        }

        private void SetBundledAvatar(Sprite avatarSprite)
        {
            this.AvatarSprite = avatarSprite;
            this.Mask.enabled = false;
            this.AvatarImage.enabled = false;
            this.MaskImage.sprite = avatarSprite;
        }

        private void SetExternalAvatar(string avatarUrl)
        {
            this.AvatarUrl = avatarUrl;

            this.Mask.enabled = true;
            this.AvatarImage.enabled = true;
            this.MaskImage.sprite = this.MaskSprite;

            var textureCache = Services.Current.GameManager.TextureCache;
            // A cache hit applies the texture at once and leaves no pending download.
            if (textureCache.ContainsKey(avatarUrl))
            {
                this.AvatarImage.texture = textureCache[avatarUrl];
            }
            else
            {
                this.externalDownloadNeeded = true;
                // Coroutines cannot start on an inactive object, so the download waits for
                // OnEnable.
                if (this.isActiveAndEnabled)
                {
                    this.StartCoroutine(this.DownloadAvatarImage(avatarUrl));
                }
            }
        }

        private IEnumerator DownloadAvatarImage(string avatarUrl)
        {
            // The yield resumes once the WWW request has finished, whether it succeeded or failed.
            WWW request = new WWW(avatarUrl);
            yield return request;

            // Inspect the content type and content-length for valid data
            string contentType = request.responseHeaders.ContainsKey("Content-Type") ? request.responseHeaders["Content-Type"] : "(undefiend)";
            string contentLengthHeaderValue = request.responseHeaders.ContainsKey("Content-Length") ? request.responseHeaders["Content-Length"] : "0";
            int contentLength = 0;
            int.TryParse(contentLengthHeaderValue, out contentLength);

            // The image is accepted only without an error, with an image Content-Type that is not
            // gif, and with a positive Content-Length. A missing length header becomes "0" and is
            // rejected.
            if (request.error == null &&
                contentType.Contains("image") &&
                !contentType.Contains("gif") &&
                contentLength > 0)
            {
                Texture avatarTexture = request.texture;
                Services.Current.GameManager.TextureCache.AddOrUpdate(avatarUrl, avatarTexture);
                this.AvatarImage.texture = avatarTexture;
            }
            else
            {
                // Revert to default avatar
                this.SetAvatar("avatar://1");
            }

            // Cleared so a later OnEnable does not download again.
            this.externalDownloadNeeded = false;
            request.Dispose();
        }
    }
}
