/*
 * Calls library code directly: EncryptedPlayerPrefs values written and read back, adding and
 * removing EventBus listeners, JSON for Point-keyed dictionaries and Point fields, colour hex
 * strings, and GameSettings2 setters. The prefs and settings tests call PlayerPrefs.Reload before
 * asserting, so they read what was saved, not what a setter left in memory.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Encrypted prefs, the event bus, the JSON converters and settings kept in PlayerPrefs.
public class LibraryTests : GameTest
{
    [Fact]
    public void EncryptedValueSurvivesRoundTripAndIsUnreadableOnAnotherDevice()
    {
        // The device id is process-wide state changed here, so its earlier value is kept and
        // restored in the finally block, even when an assertion fails.
        string device = Environment.GetEnvironmentVariable("UNITY_DEVICE_ID");
        try
        {
            Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "phone-a");
            EncryptedPlayerPrefs.SetEncryptedIntValue("coins", 1234);
            EncryptedPlayerPrefs.SetEncryptedIntOffset1Alt("premium", 1);
            EncryptedPlayerPrefs.SetHashedString("nick", "Builder");
            EncryptedPlayerPrefs.FlushPlayerPrefs();
            PlayerPrefs.Reload();
            Assert.Equal(1234, EncryptedPlayerPrefs.GetEncryptedIntWithDefault("coins", -1));
            Assert.Equal(1, EncryptedPlayerPrefs.GetEncryptedIntWithDefault("premium", -1));
            Assert.Equal("Builder", EncryptedPlayerPrefs.GetHashedString("nick"));
            // The encrypted value is not stored under its plain key name, so ordinary PlayerPrefs
            // lookups do not see it.
            Assert.False(PlayerPrefs.HasKey("coins"));
            Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "phone-b");
            // Under another device id the same key gives the default, -1, not 1234.
            Assert.Equal(-1, EncryptedPlayerPrefs.GetEncryptedIntWithDefault("coins", -1));
            // Switched back so the delete and the HasEncryptedKey check address the entry written
            // under phone-a.
            Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "phone-a");
            EncryptedPlayerPrefs.DeleteEncryptedKey("coins");
            Assert.False(EncryptedPlayerPrefs.HasEncryptedKey("coins"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", device);
        }
    }

    [Fact]
    public void EventBusDeliversToAddedListenersOnly()
    {
        new GameObject("EventBus").AddComponent<EventBus>();
        var got = new List<string>();
        Action<EventArgs> first = e => got.Add("first:" + ((DragArgs)e).Offset);
        Action<EventArgs> second = e => got.Add("second");
        EventBus.AddListener("OnDrag", first);
        EventBus.AddListener("OnDrag", second);
        EventBus.DispatchEvent("OnDrag", new DragArgs { Offset = 2f });
        EventBus.RemoveListener("OnDrag", first);
        EventBus.DispatchEvent("OnDrag", new DragArgs { Offset = 3f });
        EventBus.DispatchEvent("Other");
        // Trace: the first dispatch reaches both listeners in the order added, giving "first:2"
        // then "second"; after first is removed only "second" runs; "Other" has no listeners and
        // adds nothing.
        Assert.Equal(new[] { "first:2", "second", "second" }, got);
    }

    [Fact]
    public void DictionaryAndPointSurviveJsonRoundTrip()
    {
        var settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }; // as LevelSaver sets it
        settings.Converters.Add(new DictionaryJsonConverter());
        settings.Converters.Add(new PointJsonConverter());
        // The keys include a negative coordinate and Point(0,0,0).Up, which the lookups below
        // expect to equal Point(0,1,0).
        var blocks = new Dictionary<Point, BlockType> { { new Point(1, -2, 3), BlockType.WoodBlock }, { new Point(0, 0, 0).Up, BlockType.Bearing } };
        string json = JsonConvert.SerializeObject(blocks, settings);
        var back = JsonConvert.DeserializeObject<Dictionary<Point, BlockType>>(json, settings);
        Assert.Equal(2, back.Count);
        Assert.Equal(BlockType.WoodBlock, back[new Point(1, -2, 3)]);
        Assert.Equal(BlockType.Bearing, back[new Point(0, 1, 0)]);
        var save = JsonConvert.DeserializeObject<BearingSave>(JsonConvert.SerializeObject(new BearingSave { BlockPoint = new Point(4, 5, 6), Side = BearingSide.Bottom }, settings), settings);
        Assert.Equal(new Point(4, 5, 6), save.BlockPoint);
        Assert.Equal(BearingSide.Bottom, save.Side);
    }

    [Fact]
    public void ColorHexRoundTrip()
    {
        // Each channel becomes two uppercase hex digits (26 → 1A, 128 → 80, 255 → FF), and alpha
        // is left out.
        Assert.Equal("1A80FF", ColorHexConverter.ToHexString(new Color32(26, 128, 255, 255)));
        // Parsing accepts a leading # and a fourth byte for alpha, here hex 40 = 64.
        Color32 back = ColorHexConverter.FromHexString("#1A80FF40");
        Assert.Equal(new byte[] { 26, 128, 255, 64 }, new[] { back.r, back.g, back.b, back.a });
    }

    [Fact]
    public void SettingsKeptInPlayerPrefsReadBackAfterReload()
    {
        GameSettings2.Instance.SetMeshCombineEnabled(false);
        GameSettings2.Instance.SetPaintShaderIndex(1);
        // The later call with 5 does not replace 1, as the assertion after the reload expects.
        GameSettings2.Instance.SetPaintShaderIndex(5);
        GameSettings2.Instance.SetAdsEnabled(false);
        PlayerPrefs.Reload();
        Assert.False(GameSettings2.Instance.IsMeshCombineEnabled());
        Assert.Equal(1, GameSettings2.Instance.GetPaintableIndex());
        Assert.False(GameSettings2.Instance.IsAdsEnabled());
    }
}
