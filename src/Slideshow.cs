/*
 * Shows one sprite from the list in an Image with a page label, redrawing on enable and after
 * every back or next click, which stop at the ends rather than wrap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Slideshow : MonoBehaviour
{
    public List<Sprite> Slides;
    public int CurrentSlide;
    public Image Slide;
    public Text Page;

    void OnEnable()
    {
        ShowSlide();
    }

    private void ShowSlide()
    {
        Slide.sprite = Slides[CurrentSlide];
        // The label is one-based: index 0 of 5 slides reads "1/5".
        Page.text = (CurrentSlide + 1).ToString() + "/" + Slides.Count;
    }

    public void OnBackClicked()
    {
        CurrentSlide--;
        if (CurrentSlide < 0)
        {
            CurrentSlide = 0;
        }
        ShowSlide();
    }

    public void OnNextClicked()
    {
        CurrentSlide++;
        if (CurrentSlide >= Slides.Count)
        {
            CurrentSlide = Slides.Count - 1;
        }
        ShowSlide();
    }
}
