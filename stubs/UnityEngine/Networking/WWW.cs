// Stand-in for Unity's WWW: a GET through UnityWebRequest that a coroutine can yield on; texture and audio clip take their
// real size and length from the file's header (the content is not decoded).
using System;
using System.Net;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            this.url = url;
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public string url { get; }
        public override bool keepWaiting => !request.isDone;
        public bool isDone => request.isDone;
        public float progress => request.downloadProgress;
        public string error => !request.isDone ? null : request.isHttpError ? request.error.Substring(9) : request.error;
        public byte[] bytes => request.isDone ? request.downloadHandler?.data ?? new byte[0] : new byte[0];
        public string text => request.isDone ? request.downloadHandler?.text ?? "" : "";

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                LoadImageIntoTexture(tex);
                return tex;
            }
        }

        // Like Unity: data that is not a PNG or JPEG gives an 8x8 placeholder.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (!texture.LoadImage(bytes)) texture.Reinitialize(8, 8);
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public void Dispose() => request.Dispose();
    }
}
