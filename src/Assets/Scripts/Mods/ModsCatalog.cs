using System.Collections.Generic;

/// <summary>
/// Serializable with public fields, so a serializer can fill the mod list and each entry's text.
/// </summary>
[System.Serializable]
public class ModsCatalog
{
    public List<ModEntry> mods;
}

[System.Serializable]
public class ModEntry
{
    public string id;
    public string image;
    public string title;
    public string description;
    public string version;
    public string author;
}
