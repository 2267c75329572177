using System.Linq;
using Strobotnik.Klattersynth;
using UnityEngine;
using Xunit;

// The Klattersynth examples' scene: text typed into its input is spoken by the chosen robot, which then resumes its line.
public class SpeechTests : GameTest
{
    [Fact]
    public void TypedTextIsSpokenByTheChosenRobot()
    {
        Program.Start("KlattersynthExample");
        Frames(2);
        Program.Click("Voice2Button");
        // Counted before typing, so only lines spoken from here on are compared.
        int spoken = SpeechSynth.Spoken.Count;
        Program.Type("Canvas/InputField", "hello robot");
        var robot = Find<AudioSource>("Robot2");
        Assert.Equal(new[] { "hello robot" }, SpeechSynth.Spoken.Skip(spoken));
        // The clip lasts 0.01 s per character: "hello robot" has 11, so 0.11 s.
        Assert.Equal(11 * 0.01f, robot.clip.length, 3);
        Assert.True(FramesUntil(() => SpeechSynth.Spoken.Skip(spoken + 1).Contains("Beep boop, talk to me.")));
        // "Beep boop, talk to me." has 22 characters, so 0.22 s.
        Assert.Equal(22 * 0.01f, robot.clip.length, 3);
    }
}
