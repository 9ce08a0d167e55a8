/*
 * Downloads a cross-promotion manifest at startup, parses it, then fetches one image per listed
 * app and turns each into a sprite. Start launches the manifest coroutine, and OnLoadedJson hands
 * the text to the shared JsonParser and keeps its list. OnJsonLoaded then starts one image
 * download per app, and OnLoadedTexture counts completions until IsLoaded turns true. The other
 * getters read the parsed list and throw if called before the manifest arrives.
 */
using System;
using Plugins.Extensions.CrossPromoModule.Classes;
using UnityEngine;

namespace Plugins.Extensions.CrossPromoModule
{
    public class CrossPromoManager : MonoBehaviour
    {
        public static CrossPromoManager Instance;

        /// <summary>
        /// Counts finished image downloads, failed ones included, and is compared with GetCount to
        /// decide when loading is done.
        /// </summary>
        private int _countLoadingSprites;

        private JsonParser.CrossPromo _crossPromoArray;

        [HideInInspector] public bool IsLoaded;

        /// <summary>
        /// Holds sprites by app index; only indices 0–9 are stored, so later apps never get a
        /// picture.
        /// </summary>
        private readonly Sprite[] _sprite = new Sprite[10];

        private string url = "http://promo-server.example/promo/MakeupAppWall.json";
        private string folderPath = "http://promo-server.example/promo/";
        private string appFolder = "onehundred.doors.horror";

        private string formatImage = ".png";

        private string Url
        {
            get
            {
                D.Log(folderPath + Application.identifier + "/manifest.json");
                return folderPath + appFolder + "/manifest.json";
            }
        }

        /// <summary>
        /// Keeps the first instance alive across scene loads and destroys any later copy at once.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        private void Start()
        {
            StartCoroutine(Downloader.Instance.LoadingResource(Url, OnLoadedJson));
        }

        public void OnLoadedJson(string json)
        {
            if (json == null)
                json = string.Empty;
            JsonParser.Instance.ParseJson(json);
            _crossPromoArray = JsonParser.Instance.crossPromo;

            if (GetCount() > 0)
            {
                // A manifest that lists one app already installed on the device stops here, so no
                // images are fetched and IsLoaded stays false.
                if (GetCount() == 1 && IsAppInstalled(GetPackage(0)))
                {
                    return;
                }

                Debug.Log("OK LOADED crosspromo, app for crosspromo =" + GetPackage(0) + ", count=" + GetCount());
                OnJsonLoaded();
            }
            else
            {
                Debug.LogError("Not Loaded crosspromo!");
            }
        }

        public string GetUrlImage(int number)
        {
            D.Log(folderPath + appFolder + "/" + _crossPromoArray.GetPicturePath(number) +
                  formatImage);
            // For a picture value of icon1, this yields folderPath + appFolder + /icon1.png.
            return folderPath + appFolder + "/" + _crossPromoArray.GetPicturePath(number) +
                   formatImage;
        }

        public string GetLink(int number)
        {
            return _crossPromoArray.GetLink(number);
        }

        public int GetCount()
        {
            return _crossPromoArray.GetLength();
        }

        public string GetTitle(int number)
        {
            return _crossPromoArray.GetTitle(number);
        }

        public string GetDescription(int number)
        {
            return _crossPromoArray.GetDescription(number);
        }

        public string GetPackage(int number)
        {
            return _crossPromoArray.GetPackage(number);
        }

        public Sprite GetPicture(int number)
        {
            if (number < 0 || number >= _sprite.Length)
            {
                return null;
            }

            return _sprite[number];
        }

        public void UserClickOnCrossPromo(int number)
        {
            // An empty link, such as the one in the placeholder made on a parse failure, makes the
            // click do nothing.
            if (!string.IsNullOrEmpty(GetLink(number)))
            {
                Application.OpenURL(GetLink(number));
            }
        }

        private void OnJsonLoaded()
        {
            // Reset before starting downloads so the completion count matches this batch.
            _countLoadingSprites = 0;
            for (int i = 0; i < GetCount(); i++)
            {
                string urlLoadingTmp = GetUrlImage(i);
                StartCoroutine(Downloader.Instance.LoadingResource(urlLoadingTmp, i, OnLoadedTexture));
            }
        }

        private void OnLoadedTexture(Texture2D texture, int number)
        {
            if (texture != null && number >= 0 && number < _sprite.Length)
            {
                _sprite[number] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }

            // Counted even when the texture is null or its index is past the sprite array, so
            // IsLoaded still turns true after failed downloads.
            _countLoadingSprites++;
            Debug.Log("loaded=" + _countLoadingSprites + "/" + GetCount());
            if (_countLoadingSprites == GetCount())
            {
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Asks the current Android activity's package manager for a launch intent; a null intent
        /// or a thrown Java call counts as not installed.
        /// </summary>
        public bool IsAppInstalled(string bundleID)
        {
            using AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            using AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
            Debug.Log(" ********LaunchOtherApp ");
            AndroidJavaObject launchIntent = null;
            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
            }
            catch (Exception ex)
            {
                Debug.Log("exception" + ex.Message);
            }

            //if it is not launching null
            if (launchIntent == null)
                return false;
            // Only the intent needs disposing here; the using declarations release the other Java
            // objects when the method returns.
            launchIntent.Dispose();
            return true;
        }
    }
}
