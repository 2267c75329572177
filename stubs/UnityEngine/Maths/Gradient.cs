// Stand-in for Unity's Gradient, GradientColorKey and GradientAlphaKey: real blending between keys.
namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        /// <summary>
        /// Plain fields used as given; Unity's colorKeys and alphaKeys copy arrays on get and set,
        /// and Unity also has a fixed, stepped mode that this blend lacks.
        /// </summary>
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Linear blend between the keys on each side of time (keys in time order); held flat beyond the ends.
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                int i = 0;
                while (i < colorKeys.Length && colorKeys[i].time < time)
                {
                    i++;
                }
                GradientColorKey lo = colorKeys[i == 0 ? 0 : i - 1], hi = colorKeys[i == colorKeys.Length ? i - 1 : i];
                c = Color.Lerp(lo.color, hi.color, hi.time > lo.time ? (time - lo.time) / (hi.time - lo.time) : 0f);
            }
            c.a = 1f;
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                int i = 0;
                while (i < alphaKeys.Length && alphaKeys[i].time < time)
                {
                    i++;
                }
                GradientAlphaKey lo = alphaKeys[i == 0 ? 0 : i - 1], hi = alphaKeys[i == alphaKeys.Length ? i - 1 : i];
                c.a = Mathf.Lerp(lo.alpha, hi.alpha, hi.time > lo.time ? (time - lo.time) / (hi.time - lo.time) : 0f);
            }
            return c;
        }
    }
}
