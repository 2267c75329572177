// Stand-in for Unity's WWW: a GET through UnityWebRequest that a coroutine can yield on; texture and audio clip take their
// real size and length from the file's header (the content is not decoded).
using System;
using System.Net;
using System.Text;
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

        // A WAV file (8/16-bit PCM or 32-bit float) gives a clip of its real channels, rate and samples; other data gives null.
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            // threeD and audioType are ignored and only WAV data is read, whereas Unity picks its
            // decoder from audioType and also reads formats such as Ogg and MP3.
            byte[] d = bytes;
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF") return null;
            int format = 0, channels = 0, rate = 0, bits = 0;
            for (int i = 12, size; i + 8 <= d.Length; i += 8 + ((size + 1) & ~1))
            {
                size = (int)Math.Min(BitConverter.ToUInt32(d, i + 4), (uint)(d.Length - i - 8));
                string id = Encoding.ASCII.GetString(d, i, 4);
                if (id == "fmt " && size >= 16)
                {
                    format = BitConverter.ToInt16(d, i + 8); channels = BitConverter.ToInt16(d, i + 10);
                    rate = BitConverter.ToInt32(d, i + 12); bits = BitConverter.ToInt16(d, i + 22);
                }
                if (id != "data" || channels <= 0 || !(format == 1 && (bits == 8 || bits == 16) || format == 3 && bits == 32)) continue;
                int step = bits / 8, count = size / step;
                var samples = new float[count - count % channels];
                for (int k = 0, at = i + 8; k < samples.Length; k++, at += step)
                    samples[k] = bits == 8 ? (d[at] - 128) / 128f : bits == 16 ? BitConverter.ToInt16(d, at) / 32768f : BitConverter.ToSingle(d, at);
                if (samples.Length == 0) return null;
                AudioClip clip = AudioClip.Create("", samples.Length / channels, channels, rate, stream);
                clip.SetData(samples, 0);
                return clip;
            }
            return null;
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public void Dispose() => request.Dispose();
    }
}
