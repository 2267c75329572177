/*
 * Holds the game's fixed settings in one static class: tuning numbers, scene names, colors,
 * physics joint drives, share and link text, save messages and store asset names. Other code reads
 * them through GameConfig. Members marked const are copied into each caller when it is compiled.
 * Static readonly members are built once, in the order written, when the class is first touched at
 * run time. Those are the values that need a constructor call or a run-time value such as
 * Application.identifier, which a const cannot hold.
 */
using UnityEngine;

/// <summary>
/// If any readonly initializer throws, the type initializer fails, and every later access to any
/// member of this class throws TypeInitializationException.
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// In seconds, so 120 is two minutes.
    /// </summary>
    public const float DefaultTimeoutSeconds = 120f;

    public const string AppVersionCode = "YOUR_APP_ID";
    public const string ServiceKeyA = "YOUR_SERVICE_KEY_A";
    public const string ServiceKeyD = "YOUR_SERVICE_KEY_D";

    public const string ServiceKeyB = "YOUR_SERVICE_KEY_B";
    public const string ServiceKeyC = "YOUR_SERVICE_KEY_C";

    // CORE CONSTANTS

    public const float SoftScaleFactor = 0.5f;

    // WORLDS

    public const float MaxStepDistance = 8f;
    public const float UnitScale = 1f;
    public const float NearCullDistance = 9f;
    public const float FarCullDistance = 10f;
    public const float MaxSpawnDistance = 3500f;

    /// <summary>
    /// Scene names are plain strings, so renaming a scene is not caught by the compiler and the
    /// value here has to be changed to match by hand.
    /// </summary>
    public const string LevelCoreScene = "LevelCore";

    public const string BigWorldScene = "BigWorld";
    public const string SpaceWorldScene = "SpaceWorld";
    public const string BattleWorldScene = "BattleWorld";
    public const string CityWorldScene = "CityWorld";

    public const string MultiplayerTestScene = "MultiplayerTest";
    public const string CreateMenuScene = "CreateMenu";

    public const string SelectWorldScene = "SelectWorld";
    public const string SlotsScene = "Slots";

    public const string LoadOrNewScene = "LoadOrNew";
    public const string MenuScene = "Menu";
    public const string BuildBattleLobbyScene = "BuildBattleLobby";
    public const float MinScale = 1f;
    public const float MaxPlayerCount = 4f;
    /// <summary>
    /// In seconds, so 30 gives two saves per minute of play.
    /// </summary>
    public const float AutoSaveIntervalSeconds = 30f;

    public const float SmallDelaySeconds = 0.1f;

    /// <summary>
    /// Colors given three components get an alpha of 1. Each component runs from 0 to 1.
    /// </summary>
    public static readonly Color GoldColor = new Color(0.952f, 0.733f, 0.137f);

    public static readonly Color GreenColor = new Color(0.137f, 0.952f, 0.462f);

    public static readonly Color PinkColor = new Color(0.957f, 0.251f, 1f);

    public static readonly Color PurpleColor = new Color(0.737f, 0f, 1f);

    public static readonly Color RedColor = new Color(0.698f, 0.082f, 0.145f);

    public static readonly Color VioletColor = new Color(0.584f, 0f, 1f);

    public static readonly Color GrayColor = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// A Unity joint drive pushes with the spring times the position error plus the damper times
    /// the velocity error, capped at maximumForce. With no spring, this drive holds no position and
    /// only brakes motion, with at most 50000.
    /// </summary>
    public static readonly JointDrive StiffJointDrive = new JointDrive { positionSpring = 0f, positionDamper = 50000f, maximumForce = 50000f };

    /// <summary>
    /// With both spring and damper at zero, the drive gives no force at all, so the joint moves
    /// freely whatever the cap.
    /// </summary>
    public static readonly JointDrive LooseJointDrive = new JointDrive { positionSpring = 0f, positionDamper = 0f, maximumForce = 50000f };

    /// <summary>
    /// Spring and damper together pull the joint back to its target and settle it. At 200000, a
    /// position error of 0.1 asks for 20000, which is under the 50000 cap.
    /// </summary>
    public static readonly JointDrive SpringJointDrive = new JointDrive { positionSpring = 200000f, positionDamper = 50000f, maximumForce = 50000f };

    /// <summary>
    /// The cap sits far below the spring's pull. An error of 0.01 already asks for 20000, which is
    /// clamped to 5000, so this drive reaches its limit at small offsets.
    /// </summary>
    public static readonly JointDrive HeavyJointDrive = new JointDrive { positionSpring = 2000000f, positionDamper = 5000f, maximumForce = 5000f };

    public static readonly float PushForceScale = 1000f;

    public static readonly float DoubleClickSeconds = 0.5f;

    public static readonly Color LightGrayColor = new Color(0.67f, 0.67f, 0.67f);

    public static readonly Color YellowColor = new Color(1f, 0.772f, 0.031f);

    /// <summary>
    /// Built at run time because it joins fixed text with Application.identifier. The share text
    /// and listing link below therefore follow the build's package id without edits here.
    /// </summary>
    public static readonly string StoreShareText = "#obnotiasandbox https://play.google.com/store/apps/details?id=" + Application.identifier;

    public static readonly string StoreListingUrl = "https://play.google.com/store/apps/details?id=" + Application.identifier;

    public const string YouTubeChannelUrl = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID";

    public const string VkGroupUrl = "https://vk.com/examplegroup";

    public const string TwitterUrl = "https://twitter.com/ZalvoRixGames";

    public const string TelegramUrl = "https://t.me/ObnotiaSandbox";

    public const string DiscordUrl = "https://discord.gg/EXAMPLE_INVITE";

    public const string ButtonTypeName = "BUTTON";

    public const string SwitchTypeName = "SWITCH";

    public const int MaxSlotCount = 4;

    public const string SavingMessage = "Saving...";

    public const string SavedMessage = "Saved successfully";

    public const string StatsFileSuffix = "_sss.txt";

    public const string EventsFileSuffix = "_ets.txt";

    /// <summary>
    /// These colors come from ColorHexConverter reading the hex text when the class is first used,
    /// not at compile time, which is why they are static readonly rather than const.
    /// </summary>
    public static readonly Color LightBackgroundColor = ColorHexConverter.FromHexString("#f4f4f4");

    public static readonly Color AlertColor = ColorHexConverter.FromHexString("#E80F0F");

    public static readonly Color BrandBlueColor = ColorHexConverter.FromHexString("#006cb7 ");

    public static readonly Color SkyBlueColor = ColorHexConverter.FromHexString("#00a3da");

    public static readonly Color PaleGreenColor = ColorHexConverter.FromHexString("#cce197");

    public static readonly Color ProgressGreenColor = ColorHexConverter.FromHexString("#00af4d");

    public static readonly Color BrownColor = ColorHexConverter.FromHexString("#692e14");

    public static readonly Color SandColor = ColorHexConverter.FromHexString("#ddc48e");

    public static readonly Color DarkGrayColor = ColorHexConverter.FromHexString("#242424");

    public static readonly Color SlateColor = ColorHexConverter.FromHexString("#646765");

    public static readonly Color AmberColor = ColorHexConverter.FromHexString("#ffcd03");

    public static readonly Color RoseColor = ColorHexConverter.FromHexString("#f6adcd");

    public static readonly Color OliveColor = ColorHexConverter.FromHexString("#828353");

    /// <summary>
    /// The credit text holds a newline and a rich-text color tag. It shows as two lines with the
    /// second tinted only where the text component has rich text enabled.
    /// </summary>
    public const string AuthorCreditTextA = "by Alex Example\n<color=#ff0>artstation.com/alexexample</color>";

    public const string AuthorPortfolioUrlA = "https://www.artstation.com/alexexample";

    public const string AuthorCreditTextB = "by Sam Sample\n<color=#ff0>vk.com/samsample</color>";

    public const string AuthorProfileUrlB = "https://vk.com/samsample";

    public const string GameTitle = "Obnotia Sandbox";

    public const string AppStoreUrl = "https://itunes.apple.com/app/id0000000000";

    public const float GroundOffset = -1.3f;

    public const string SciFiCabAssetName = "sci-fi-cab";

    public const string JetAssetName = "vk1-a-jet";

    public const string StrobeLightsAssetName = "strobe-lights";

    public const string SpeechBlockAssetName = "speech-block";

    public const string GlassCab1AssetName = "glasscab1";

    public const string GlassCab2AssetName = "glasscab2";

    public const string GlassCab3AssetName = "glasscab3";

    public const string GlassCabBundleAssetName = "glasscab-bundle";

    public const string BeaconAssetName = "beacon";

    /// <summary>
    /// Each discount name is a base asset name with "-discount50" appended, so "beacon" becomes
    /// "beacon-discount50". Six base names have such a variant; the three single glass cabs do not.
    /// </summary>
    public const string SciFiCabDiscountAssetName = "sci-fi-cab-discount50";

    public const string JetDiscountAssetName = "vk1-a-jet-discount50";

    public const string StrobeLightsDiscountAssetName = "strobe-lights-discount50";

    public const string SpeechBlockDiscountAssetName = "speech-block-discount50";

    public const string GlassCabBundleDiscountAssetName = "glasscab-bundle-discount50";

    public const string BeaconDiscountAssetName = "beacon-discount50";

    public const string StrutArcMetalAssetName = "strut-arc-metal";

    public const string StrutLineMetalAssetName = "strut-line-metal";

    public const string CannonAssetName = "cannon";

    public const string FlashlightsAssetName = "flashlights";

    public const string SecurityCameraAssetName = "securitycamera";

    public const string TvAssetName = "tv";

    public const string SignAssetName = "sign";

    public const string BarrelAssetName = "barrel";

    public const string HoverAssetName = "hover";
}
