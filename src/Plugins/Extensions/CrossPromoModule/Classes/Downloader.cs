/*
 * Runs web downloads as coroutines that a caller starts with StartCoroutine, and hands the result
 * to a callback once the WWW request finishes. One lazily created shared instance serves every
 * caller. The text and texture overloads call back only on success, while the indexed texture
 * overload always calls back and passes null on error.
 */
using System.Collections;
using UnityEngine;

namespace Plugins.Extensions.CrossPromoModule.Classes
{
    public class Downloader
    {
        private static Downloader _instance;

        public static Downloader Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Downloader();
                }

                return _instance;
            }
        }

        public IEnumerator LoadingResource(string url, System.Action<string> completeText)
        {
            using WWW www = new WWW(url);
            // Yielding the WWW suspends the coroutine until the request completes, so error, text
            // and texture are final afterwards.
            yield return www;
            if (www.error == null)
            {
                completeText(www.text);
            }
        }

        public IEnumerator LoadingResource(string url, System.Action<Texture2D> completeText)
        {
            using WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                completeText(www.texture);
            }
        }

        public IEnumerator LoadingResource(string url, int number, System.Action<Texture2D, int> completeText)
        {
            using WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                completeText(www.texture, number);
            }
            else
            {
                completeText(null, number);
            }
        }
    }
}
