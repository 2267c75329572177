/*
 * Builds the scene in code: a camera, an event system and a canvas carrying both example
 * controllers. Each line of text makes one robot with a speaking voice, a talking script and a
 * jaw, plus a button that picks it. The voices collected this way become the text-entry
 * controller's voice list, which its input field, stop button, pitch slider and voicing dropdown
 * then drive.
 */
using System.Collections.Generic;
using Strobotnik.Klattersynth;
using Strobotnik.Klattersynth.Examples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The Klattersynth examples in one scene ("KlattersynthExample"): two talking robots (Speech on an AudioSource, a jaw)
// repeating their lines, and the text-entry UI speaking what is typed into Canvas/InputField through the chosen robot.
public static partial class Scenes
{
    static void KlattersynthExample()
    {
        MainCamera();
        Add<EventSystem>("EventSystem");
        var canvas = Node("Canvas");
        var robots = canvas.AddComponent<KlattersynthTTS_Example_TalkingRobots_Controller>();
        robots.info = Add<Text>("Info", canvas.transform);
        var entry = canvas.AddComponent<KlattersynthTTS_Example_TextEntry_Controller>();
        var voices = new List<Speech>();
        foreach (string line in new[] { "Hello, I am a robot.", "Beep boop, talk to me." })
        {
            // Captured in each loop pass, so every button's lambda keeps its own robot: the first
            // calls setVoice(0), the second setVoice(1). The robots stand at x = 0 and x = 2.
            int index = voices.Count;
            var robot = Node("Robot" + (index + 1));
            robot.transform.position = new Vector3(index * 2f, 0f, 0f);
            robot.AddComponent<AudioSource>();
            voices.Add(robot.AddComponent<Speech>());
            var talker = robot.AddComponent<KlattersynthTTS_Example_TalkingRobot>();
            talker.textToSpeak = line;
            talker.jaw = Node("Jaw", robot.transform).transform;
            Button("Voice" + (index + 1) + "Button", canvas.transform, () => entry.setVoice(index));
        }
        // Filled after the loop, in the order the buttons were numbered, so each button's index
        // matches its robot's voice.
        entry.voices = voices.ToArray();
        Add<InputField>("InputField", canvas.transform).onEndEdit.AddListener(entry.speak);
        Button("StopButton", canvas.transform, entry.stop);
        entry.baseFreqHzLabel = Add<Text>("BaseFreqHzLabel", canvas.transform);
        Slider(canvas.transform, "BaseFreqHzSlider", 50f, 500f, entry.setVoiceBaseFrequency).value = 220f;
        var source = Add<Dropdown>("VoicingSourceDropdown", canvas.transform);
        // The list order sets the indices that onValueChanged passes on: 0 is John, 1 is Noise.
        source.options = new List<Dropdown.OptionData> { new Dropdown.OptionData("John"), new Dropdown.OptionData("Noise") };
        source.onValueChanged.AddListener(entry.setVoicingSource);
    }
}
