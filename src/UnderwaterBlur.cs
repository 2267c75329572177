/*
 * Turns underwater effects on or off when this object's height crosses -1.3. Below it, Blur and
 * the second ColorCorrectionLookup are enabled and the AudioSource plays; at or above it, they are
 * disabled and the sound stops.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class UnderwaterBlur : MonoBehaviour
{
    private Blur _blur;
    private Transform _transform;
    private ColorCorrectionLookup _colorCorrectionLookup;
    private AudioSource _audioSource;

    private bool _isUnderwater;

    // Use this for initialization
    void Start()
    {
        _blur = GetComponent<Blur>();
        _transform = transform;
        // Index 1 takes the second ColorCorrectionLookup, so at least two must be attached.
        _colorCorrectionLookup = gameObject.GetComponents<ColorCorrectionLookup>()[1];

        _audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
    

        var oldValue = _isUnderwater;

        _isUnderwater = _transform.position.y < -1.3f;

        // Acting only on a change keeps Play from restarting every frame, and nothing toggles
        // while starting above water.
        if (oldValue != _isUnderwater)
        {
            _blur.enabled = _isUnderwater;
            _colorCorrectionLookup.enabled = _isUnderwater;

            if (_isUnderwater)
            {
                _audioSource.Play();
            }
            else
            {
                _audioSource.Stop();
            }
        }
    }
}
