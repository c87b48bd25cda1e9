using System;
using UnityEngine;
using UnityEngine.UI;

namespace CoreFramework
{
    /// <summary>
    /// Puts the downloaded picture into the Image on the same object, then raises OnPictureLoaded.
    /// </summary>
    public class ImageDownloadComponent : MonoBehaviour
    {
        public event Action<Image> OnPictureLoaded;

        public void Initialise(string pictureID)
        {
            GlobalDirector.Service<ResourceDownloaderService>().RequestNewSprite(pictureID, OnSpriteDownloaded);
        }

        private void OnSpriteDownloaded(Sprite sprite)
        {
            if (this == null || sprite == null)
            {
                return;
            }
            Image image = GetComponent<Image>();
            image.sprite = sprite;
            OnPictureLoaded.SafeInvoke(image);
        }
    }
}
