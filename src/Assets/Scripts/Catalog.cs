using System.Collections.Generic;

[System.Serializable]
public class Catalog
{
    /// <summary>
    /// No initializer here, so the list stays null until something assigns it.
    /// </summary>
    public List<CatalogEntry> Entries;
}

[System.Serializable]
public class CatalogEntry
{
    /// <summary>
    /// Every field is a plain string, size included, so nothing here parses or checks values.
    /// </summary>
    public string name;
    public string icon;
    public string description;
    public string size;
    public string download;
    public string author;
}
