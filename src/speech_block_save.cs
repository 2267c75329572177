/// <summary>
/// Serializable speech block settings: text, an integer base frequency, and an integer voice.
/// </summary>
[System.Serializable]
public class SpeechBlockSave
{
    public string Text;
    public int BaseFrequency;
    public int Voice;
}
