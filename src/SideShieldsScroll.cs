/*
 * Scrolls the main texture of the renderer's second material while IsOn is set. TurnOn and TurnOff
 * swap that material's emission and albedo colors between the two configured color pairs.
 */
using UnityEngine;

public class SideShieldsScroll : MonoBehaviour
{
    public Renderer Renderer;
    public float Speed = 2.0f;
    public float offset;
    public Color EmissionColor;
    public Color AlbedoColor;
    public Color TurnedOffEmissionColor;
    public Color TurnedOffAlbedoColor;
    public bool IsOn;

    // Update is called once per frame
    void Update()
    {
        if (IsOn)
        {
            // Offset drops by Speed per second, so at 2 over 0.5 s it moves by 1; it is not
            // wrapped.
            offset -= Speed * Time.deltaTime;
            Renderer.materials[1].SetTextureOffset("_MainTex", new Vector2(0, offset));
        }
    }

    public void TurnOn()
    {
        // The colors change at once, while scrolling resumes on the next Update.
        Renderer.materials[1].SetColor("_EmissionColor", EmissionColor);
        Renderer.materials[1].SetColor("_Color", AlbedoColor);

        IsOn = true;
    }

    public void TurnOff()
    {
        Renderer.materials[1].SetColor("_EmissionColor", TurnedOffEmissionColor);
        Renderer.materials[1].SetColor("_Color", TurnedOffAlbedoColor);

        IsOn = false;
    }
}
