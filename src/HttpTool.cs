/*
 * Network posts go through one host MonoBehaviour, created on first use and kept across scene
 * loads, because a coroutine needs an object to run on. Post sends the body and headers with WWW,
 * and a coroutine waits until the request is done. It then calls onSuccess with the WWW when the
 * error text is empty, and otherwise calls onFail with that error; either callback may be null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tools
{
    public class HttpTool : MonoBehaviour
    {
        private static HttpTool m_Instance;

        public static HttpTool GetInstance()
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("HttpTool");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<HttpTool>();
            }
            return m_Instance;
        }

        public void Post(string url, byte[] data, Action<WWW> onSuccess, Action<string> onFail, Dictionary<string, string> headers)
        {
            StartCoroutine(DoPost(new WWW(url, data, headers), onSuccess, onFail));
        }

        private IEnumerator DoPost(WWW www, Action<WWW> onSuccess, Action<string> onFail)
        {
            // The loop checks isDone once per frame, yielding null in between.
            while (!www.isDone)
            {
                yield return null;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                if (onSuccess != null) onSuccess(www);
            }
            else if (onFail != null)
            {
                onFail(www.error);
            }
        }
    }
}
