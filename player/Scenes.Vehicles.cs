/*
 * Builds the driving rig and each block's setup popup as blank, mostly inactive UI objects, and
 * assigns each part to the script field or handler that reads it. CarUIObject and CarCamera return
 * their roots for the injector to store. SetupPopups builds one popup per block setting under the
 * given parent, and every popup shares a single DarkBack. TouchButton, Popup and Slider are small
 * helpers that fix placement, naming and slider settings so that every caller gets the same
 * result.
 */
using System.Collections.Generic;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.UI;

// The driving rig and the block setup popups as the world scene holds them, for DependencyInjector's fields (CarUI,
// CarCamera, CarController, the *SetupPopup fields): blank UI with the fields, children and wired buttons the scripts read.
public static partial class Scenes
{
    // The car's HUD (hidden until a seat is entered): the seat's switch and push buttons are copied under "Buttons"; the
    // camera-mode and zoom buttons; the touch actions CarController reads (CarUp, CarDown, CarLeft, CarRight, CarExit).
    public static GameObject CarUIObject(Transform parent = null)
    {
        // The HUD is built inactive, and CarUI decides when to show it.
        var ui = Add<CarUI>("CarUI", parent, false);
        ui.ButtonsRoot = Node("Buttons", ui.transform).transform;
        // The "Prefabs" node is inactive, so the switch and push-button templates under it never
        // show; only the copies CarUI makes under ButtonsRoot appear.
        var prefabs = Node("Prefabs", ui.transform, false).transform;
        var switcher = Add<SwitcherCarUIButton>("SwitcherButton", prefabs);
        switcher.Status = switcher.gameObject.AddComponent<Image>();
        switcher.gameObject.AddComponent<Button>().onClick.AddListener(switcher.OnButtonClicked);
        ui.SwitcherButtonPrefab = switcher.gameObject;
        // The push-button template is a touch button at x 0, with ButtonCarUIButton added to the
        // same object.
        ui.ButtonButtonPrefab = TouchButton("PushButton", prefabs, 0f).gameObject;
        ui.ButtonButtonPrefab.AddComponent<ButtonCarUIButton>();
        Button("CameraButton", ui.transform, ui.OnCameraClicked);
        ui.ZoomButtons = Node("ZoomButtons", ui.transform);
        Button("ZoomIn", ui.ZoomButtons.transform, ui.OnZoomInClicked);
        Button("ZoomOut", ui.ZoomButtons.transform, ui.OnZoomOutClicked);
        ui.TurnHeadButtons = Node("TurnHeadButtons", ui.transform, false);
        // x starts at 100 and is raised before each use, so CarUp sits at x 200, CarDown at 300,
        // CarLeft at 400, CarRight at 500 and CarExit at 600, all at y 100.
        float x = 100f;
        foreach (string action in new[] { "CarUp", "CarDown", "CarLeft", "CarRight", "CarExit" }) TouchButton(action, ui.transform, x += 100f);
        return ui.gameObject;
    }

    static TCKButton TouchButton(string name, Transform parent, float x)
    {
        // Each touch button is a 90 by 90 rect at (x, 100) with one blank sprite for both states,
        // so pressing it does not change how it looks.
        var button = Rect(name, parent, new Vector2(x, 100f), new Vector2(90f, 90f)).gameObject.AddComponent<TCKButton>();
        button.normalSprite = button.pressedSprite = BlankSprite();
        return button;
    }

    // The follow camera (SmoothFollow), off until a seat is entered.
    public static GameObject CarCamera()
    {
        // The follow camera is inactive at the scene root, so it does not render beside the
        // player's camera until it is switched on.
        var cam = Add<Camera>("CarCamera", null, false);
        cam.gameObject.AddComponent<SmoothFollow>();
        return cam.gameObject;
    }

    // One popup per block setting, under the parent, sharing one "DarkBack"; each popup is found by its class's name. The
    // sign's and the speech block's have no close method: their CloseButton hides the popup and DarkBack (the scene's calls).
    public static void SetupPopups(Transform parent)
    {
        // This single inactive DarkBack is assigned to every popup, so any popup that shows or
        // hides it does so for all of them.
        var dark = Node("DarkBack", parent, false);
        var engine = Popup<EngineSetupPopup>(parent);
        engine.DarkBack = dark;
        engine.SpeedValueText = Add<Text>("SpeedValue", engine.transform);
        // The slider's value is dropped here because the popup's handler takes no argument; the
        // range runs from 0 to 30 in whole steps.
        engine.Slider = Slider(engine.transform, "Slider", 0f, 30f, v => engine.OnSliderValueChanged());
        Button("CloseButton", engine.transform, engine.Close);
        var jet = Popup<JetEngineSetupPopup>(parent);
        jet.DarkBack = dark;
        jet.ThrustValueText = Add<Text>("ThrustValue", jet.transform);
        jet.Slider = Slider(jet.transform, "Slider", 0f, 10f, v => jet.OnSliderValueChanged());
        Button("CloseButton", jet.transform, jet.Close);
        var hover = Popup<HoverEngineSetupPopup>(parent);
        hover.DarkBack = dark;
        hover.HeightValueText = Add<Text>("HeightValue", hover.transform);
        hover.Slider = Slider(hover.transform, "Slider", 1f, 20f, v => hover.OnSliderValueChanged());
        Button("CloseButton", hover.transform, hover.Close);
        var sensor = Popup<SensorSetupPopup>(parent);
        sensor.DarkBack = dark;
        sensor.DistanceValueText = Add<Text>("DistanceValue", sensor.transform);
        sensor.ModeValueText = Add<Text>("ModeValue", sensor.transform);
        sensor.Slider = Slider(sensor.transform, "Slider", 1f, 20f, v => sensor.OnSliderValueChanged());
        Button("ModeButton", sensor.transform, sensor.OnChangeModeClicked);
        Button("CloseButton", sensor.transform, sensor.Close);
        var timer = Popup<TimerSetupPopup>(parent);
        timer.DarkBack = dark;
        timer.SecondsValueText = Add<Text>("SecondsValue", timer.transform);
        timer.TicksValueText = Add<Text>("TicksValue", timer.transform);
        timer.SecondsSlider = Slider(timer.transform, "SecondsSlider", 0f, 10f, v => timer.OnSecondsSliderValueChanged());
        // From 0 to 39 in whole numbers gives the ticks slider 40 positions.
        timer.TicksSlider = Slider(timer.transform, "TicksSlider", 0f, 39f, v => timer.OnTicksSliderValueChanged());
        Button("CloseButton", timer.transform, timer.Close);
        var sign = Popup<SignSetupPopup>(parent);
        sign.DarkBack = dark;
        sign.Text = Add<InputField>("InputField", sign.transform);
        // The sign's field gets an Image, unlike the speech block's.
        sign.Text.gameObject.AddComponent<Image>();
        sign.TheText = Add<Text>("Text", sign.Text.transform);
        sign.Placeholder = Add<Text>("Placeholder", sign.Text.transform);
        sign.Text.onEndEdit.AddListener(sign.OnEditEnd);
        Button("TextColorButton", sign.transform, sign.OnTextColorButton);
        Button("BackgroundColorButton", sign.transform, sign.OnBackgroundColorButton);
        Button("CloseButton", sign.transform, () => { sign.gameObject.SetActive(false); dark.SetActive(false); });
        var speech = Popup<SpeechSetupPopup>(parent);
        speech.DarkBack = dark;
        speech.Text = Add<InputField>("InputField", speech.transform);
        speech.Text.onEndEdit.AddListener(speech.OnEditEnd);
        speech.BaseFrequencyValue = Add<Text>("BaseFrequencyValue", speech.transform);
        // The speech block's handler takes the float itself, so it is passed in directly instead
        // of through a wrapper.
        speech.BaseFrequencySlider = Slider(speech.transform, "BaseFrequencySlider", 50f, 500f, speech.OnBaseFrequencySliderValueChanged);
        speech.VoiceDropDown = Add<Dropdown>("VoiceDropDown", speech.transform);
        // The three options have indices 0 to 2, and OnVoiceChanged receives one of those indices.
        speech.VoiceDropDown.options = new List<Dropdown.OptionData> { new Dropdown.OptionData("Voice 1"), new Dropdown.OptionData("Voice 2"), new Dropdown.OptionData("Voice 3") };
        speech.VoiceDropDown.onValueChanged.AddListener(speech.OnVoiceChanged);
        Button("CloseButton", speech.transform, () => { speech.gameObject.SetActive(false); dark.SetActive(false); });
        // The controller popup comes last and receives the same DarkBack, which it stores in its
        // DarkPanel field.
        ControllerPopup(Popup<ControllerSetupPopup>(parent), dark);
    }

    // The controller's keyframe table: a row per wired bearing (seven angle buttons each) and the -/+ buttons that edit one.
    static void ControllerPopup(ControllerSetupPopup popup, GameObject dark)
    {
        popup.DarkPanel = dark;
        popup.ScrollRect = Add<ScrollRect>("Scroll", popup.transform);
        // Content, ItemsPanel and Items are nested in that order, and the popup holds a reference
        // to each level.
        popup.ContentRect = Node("Content", popup.ScrollRect.transform).AddComponent<RectTransform>();
        popup.ItemsPanelRect = Node("ItemsPanel", popup.ContentRect).AddComponent<RectTransform>();
        popup.Items = Node("Items", popup.ItemsPanelRect).transform;
        popup.Tip = Node("Tip", popup.transform);
        // Passing null means the speed slider gets no listener, only its 1 to 50 range.
        popup.SpeedSlider = Slider(popup.transform, "SpeedSlider", 1f, 50f, null);
        popup.LoopToggle = Add<Toggle>("LoopToggle", popup.transform);
        var edit = Add<ControllerEditButtons>("EditButtons", popup.transform, false);
        edit.DecButton = Button("DecButton", edit.transform, edit.OnDecClicked);
        edit.IncButton = Button("IncButton", edit.transform, edit.OnIncClicked);
        popup.EditButtons = edit.gameObject;
        // The row template lives under an inactive "Prefabs" child of the popup, so only its
        // copies are seen.
        var row = Add<ControllerRow>("Row", Node("Prefabs", popup.transform, false).transform);
        row.Number = Add<Text>("Number", row.transform);
        // The two arrays share an index, so Rotations[i] is the label inside RotationButtons[i]
        // for i from 0 to 6.
        row.Rotations = new Text[7];
        row.RotationButtons = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            row.RotationButtons[i] = Add<Button>("Rotation" + i, row.transform).transform;
            row.Rotations[i] = Add<Text>("Text", row.RotationButtons[i]);
        }
        popup.RowPrefab = row.gameObject;
        Button("CloseButton", popup.transform, popup.Close);
    }

    /// <summary>
    /// The popup is named after its class and built inactive, so a lookup by the class name, as the
    /// injector's canvas.Find does, returns it.
    /// </summary>
    static T Popup<T>(Transform parent) where T : Component => Add<T>(typeof(T).Name, parent, false);

    static Slider Slider(Transform parent, string name, float min, float max, UnityEngine.Events.UnityAction<float> onChanged)
    {
        var slider = Add<Slider>(name, parent);
        slider.minValue = min;
        slider.maxValue = max;
        // Every slider made here snaps to whole numbers; for example, the hover height moves 1, 2
        // and so on up to 20.
        slider.wholeNumbers = true;
        // A null handler is skipped, which leaves the slider without a listener.
        if (onChanged != null) slider.onValueChanged.AddListener(onChanged);
        return slider;
    }
}
