/*
 * Pushes the configured text, text color and background color onto the Text component and the
 * background material.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public class Sign : MonoBehaviour
{
    public Text TextUI;
    public MeshRenderer BackgroundRenderer;
    public Color TextColor;
    public Color BackgroundColor;
    public string Text;

    private bool _init = false;

    private void Awake()
    {
        // Skips this if Init already ran.
        if (!_init) Init();
    }

    public void Init()
    {
        _init = true;
        Apply();
    }

    public void Apply()
    {
        TextUI.color = TextColor;
        // Renderer.material makes a per-renderer material copy, so other objects sharing the
        // material keep their color.
        BackgroundRenderer.material.color = BackgroundColor;
        TextUI.text = Text;
    }
}
