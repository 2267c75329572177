/*
 * Edits one Sign through this popup. ShowPopup stores the sign, copies its text and colors into
 * the input field and shows the popup and dark backdrop. The color buttons open UI_ColorPicker,
 * and each pick callback writes the color to both the sign and the matching UI element, then calls
 * Apply.
 */
using UnityEngine;
using UnityEngine.UI;
using SixThreeZero.UI;

public class SignSetupPopup : MonoBehaviour{
    
    public InputField Text;
    public Text TheText, Placeholder;
    /// <summary>
    /// Only ShowPopup sets this, so every handler below needs ShowPopup to have run first.
    /// </summary>
    private Sign CurrentSign;
    public GameObject DarkBack;

    private void OnTextColorPicked(Color32 color){
      CurrentSign.TextColor = color;
      Placeholder.color = color;
      TheText.color = color;
      CurrentSign.Apply();
    }
    public void OnTextColorButton(){
      Color32 CurrentColor = TheText.color;
      UI_ColorPicker.Display(TheText.color, true, false, OnTextColorPicked);
    }
    private void OnBackgroundColorPicked(Color32 color){
      CurrentSign.BackgroundColor = color;
      Text.GetComponent<Image>().color = color;
      CurrentSign.Apply();
    }
    public void ShowPopup(Sign sign){
      CurrentSign = sign;
      Text.text = sign.Text;
      Text.GetComponent<Image>().color = sign.BackgroundColor;
      // The placeholder and the typed text both take the sign's text color.
      Placeholder.color = TheText.color = sign.TextColor;
      gameObject.SetActive(true);
      DarkBack.SetActive(true);
    }
    public void OnBackgroundColorButton(){
      Color32 CurrentColor = TheText.color;
      UI_ColorPicker.Display(CurrentSign.BackgroundColor, true, false, OnBackgroundColorPicked);
    }
    /// <summary>
    /// Stores the final text and calls Apply so the sign shows it.
    /// </summary>
    public void OnEditEnd(string text){
      CurrentSign.Text = text;
      CurrentSign.Apply();
    }
}
