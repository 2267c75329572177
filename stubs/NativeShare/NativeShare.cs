// Stand-in for the NativeShare plugin: collects what would be shared and logs it instead of opening the phone's share sheet.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    public static NativeShare LastShared;
    public string Subject = "", Title = "", Text = "";
    public readonly List<string> Files = new List<string>();

    public NativeShare SetSubject(string subject) { Subject = subject ?? ""; return this; }
    public NativeShare SetTitle(string title) { Title = title ?? ""; return this; }
    public NativeShare SetText(string text) { Text = text ?? ""; return this; }
    public NativeShare AddFile(string filePath, string mime = null) { Files.Add(filePath); return this; }
    public void Share()
    {
        LastShared = this;
        Debug.Log("[NativeShare] " + Title + ": " + Text + " " + string.Join(", ", Files));
    }
}
