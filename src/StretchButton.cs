/*
 * Flips the static BlockPlacementController.UseGrid flag on click and shows sprite One when it is
 * set, Many otherwise. The button is visible only while the selected panel is a
 * BlockPlacementController.
 */
using UnityEngine;
using UnityEngine.UI;
public class StretchButton : MonoBehaviour
{
    public GameObject Button;
    public void OnButtonClicked(){
// The flag is static, so every instance and the controller share it.
BlockPlacementController.UseGrid = !BlockPlacementController.UseGrid;
ButtonImage.sprite = BlockPlacementController.UseGrid ? One : Many;
 }
    public Image ButtonImage;
    public Sprite Many;
    void OnControlSelected(System.EventArgs args){
Debug.Log("on control selected");
PanelArgs panelArgs = args as PanelArgs;
if(panelArgs.Panel is BlockPlacementController) {
Button.SetActive(true);
}else{ Button.SetActive(false); }
}
    public Sprite One;
    void OnDestroy(){
EventBus.RemoveListener("OnControlSelected",OnControlSelected);
}
    void Start(){
EventBus.AddListener("OnControlSelected",OnControlSelected);
Debug.Log("subscribed");
// Syncs the sprite with the current flag before any click.
ButtonImage.sprite = BlockPlacementController.UseGrid ? One : Many;
}
}
