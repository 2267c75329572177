/*
 * Checks the world scene as DependencyInjector composes it: the registered tools, the free
 * inventory and quick bar, and placing and deleting blocks through Program.Execute script lines.
 * It also covers chunk mesh bookkeeping, tool cycling, save and load, and owned premium items.
 * Several tests compare FrameLoop.ExceptionCount before and after, so any exception from a scene
 * script during the run fails them. The constructor clears the current level, so each test starts
 * on a new world rather than one left by an earlier test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The world scene as player starts it with no argument ("LevelCore" with "BigWorld"): DependencyInjector composes it.
public class WorldTests : GameTest
{
    /// <summary>
    /// These blocks are only available once owned. The free inventory must hold none of them.
    /// </summary>
    static readonly BlockType[] Premium = { BlockType.StrutArcMetal, BlockType.StrutLineMetal, BlockType.Cannon, BlockType.FlashLights,
        BlockType.Camera, BlockType.TV, BlockType.Sign, BlockType.Barrel, BlockType.HoverEngine, BlockType.SciFiCab, BlockType.VK1_A_Jet,
        BlockType.StrobeLights, BlockType.SpeechBlock, BlockType.GlassCab1, BlockType.GlassCab2, BlockType.GlassCab3, BlockType.Beacon };

    /// <summary>
    /// Runs before every test, because xUnit builds a new class instance for each one.
    /// </summary>
    public WorldTests() => LevelSaver.Instance.CurrentLevel = null;

    [Fact]
    public void WorldSceneRegistersEveryToolFillsTheFreeInventoryAndSetsTheBar()
    {
        // Taken before Start, so exceptions thrown during start-up are counted too.
        int exceptions = FrameLoop.ExceptionCount;
        Program.Start(null);
        var injector = Object.FindObjectOfType<DependencyInjector>();
        var build = injector.BuildController;
        Assert.True(build.gameObject.activeSelf);
        // 77 tools are registered. Each block kind maps to the controller that handles it: the
        // hammer to InteractionController and wheels to BlockPlacementHandler, for example.
        Assert.Equal(77, build.ToolsControls.Count);
        Assert.IsType<InteractionController>(build.ToolsControls[BlockType.Hammer]);
        Assert.IsType<ConnectionScreenController>(build.ToolsControls[BlockType.ConnectionTool]);
        Assert.IsType<PartChainController>(build.ToolsControls[BlockType.GravityTool]);
        Assert.IsType<BlockPlacementController>(build.ToolsControls[BlockType.WoodBlock]);
        Assert.IsType<BlockPlacementHandler>(build.ToolsControls[BlockType.Wheel]);
        Assert.IsType<PaintGun>(build.ToolsControls[BlockType.PaintOliveGreen]);

        var inventory = injector.QuickAccessPanel.Inventory;
        // The bar, the inventory popup and the shop all share one Inventory object.
        Assert.Same(inventory, injector.InventoryPopup.Inventory);
        Assert.Same(inventory, injector.ShopPopup.Inventory);
        Assert.Equal(BlockType.Hammer, inventory.Blocks[0].Kind);
        Assert.Contains(inventory.Blocks, block => block.Kind == BlockType.LogicNxor);
        Assert.DoesNotContain(inventory.Blocks, block => Premium.Contains(block.Kind));

        var bar = injector.QuickAccessPanel;
        // The default bar slots are inventory indexes 31, 0, 1, 2 and 5, and any index past the
        // inventory's end becomes −1 (empty). For example, with 20 blocks, slot 0 is −1.
        Assert.Equal(new[] { 31, 0, 1, 2, 5 }.Select(id => id < inventory.Blocks.Count ? id : -1), bar.QuickAccess.Slots);
        // The selected item follows slot 0, or is Nothing when that slot is empty.
        Assert.Equal(bar.QuickAccess.Slots[0] == -1 ? BlockType.Nothing : inventory.Blocks[bar.QuickAccess.Slots[0]].Kind, build.SelectedItemType);
        Assert.Equal(bar.ItemColor, bar.Buttons[1].GetComponent<Image>().color);
        // Key 2 selects the second slot, which holds index 0, the hammer.
        Input.SetKey(KeyCode.Alpha2, true);
        Frames(1);
        Input.SetKey(KeyCode.Alpha2, false);
        Assert.Equal(BlockType.Hammer, build.SelectedItemType);
        Frames(30);
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void InventoryDoubleClickPutsThatItemOnTheBar()
    {
        Program.Start(null);
        var injector = Object.FindObjectOfType<DependencyInjector>();
        var popup = injector.InventoryPopup;
        var slots = injector.QuickAccessPanel.QuickAccess.Slots;
        popup.ShowPopup();
        // Makes bar slot 4 the target before any item is clicked.
        Assert.True(Program.Click("Canvas/InventoryPopup/QuickAccessInventoryPanel/Slot4"));
        Frames(1);
        Button Item(int id) => popup.FirstButton.transform.parent.GetChild(id).GetComponent<Button>();
        // Clicking item 7 and then item 8 only selects and names item 8. A second click on the
        // same item puts index 8 into slot 4.
        Item(7).onClick.Invoke();
        Item(8).onClick.Invoke();
        Assert.Equal(-1, slots[4]);
        Assert.Equal(popup.Inventory.Blocks[8].Label, popup.ItemName.text);
        Item(8).onClick.Invoke();
        Assert.Equal(8, slots[4]);
        Assert.Equal(injector.QuickAccessPanel.ItemColor, injector.QuickAccessPanel.Buttons[4].GetComponent<Image>().color);
    }

    static void PlaceOnTheTerrain()
    {
        // Waits for the scene and turns the view toward the ground. Then it presses and lifts
        // Place twice, with a wait after each.
        foreach (string line in new[] { "wait 20", "look 0 -40", "wait 5", "press TouchControls/Place", "lift TouchControls/Place", "wait 10",
            "press TouchControls/Place", "lift TouchControls/Place", "wait 5" }) Program.Execute(line);
    }

    [Fact]
    public void TheBarsBlockGoesOnTheTerrainFromTheTouchButtons()
    {
        Program.Start(null);
        PlaceOnTheTerrain();
        var placed = LevelSaver.Instance.MainRoot.GetComponentInChildren<MultiBlock>();
        // The selected bar item lands as a metal block under the level's main root.
        Assert.Equal(BlockType.MetalBlock, placed.ItemType);
        Assert.Same(LevelSaver.Instance.MainRoot, placed.Root);
    }

    // Where the player aims: a block on the terrain, one on top of it (the aim hits the first one's collider), and the
    // delete takes the top one (BuildController's ray goes with the camera).
    [Fact]
    public void AimedPlaceStacksOnTheBlockAndDeleteTakesIt()
    {
        Program.Start(null);
        Program.Execute("wait 10");
        // Aims straight down from above cell (0,0,0) with a tiny z component. The first block
        // lands in that cell and later aims hit its top.
        Program.Execute("aim 0.25 1.7 0.25 0 -1 0.01");
        // Four press and lift cycles build two blocks. That is two cycles per block, the same
        // pairing the Place helper in the next test uses.
        for (int i = 0; i < 4; i++)
            foreach (string line in new[] { "press TouchControls/Place", "lift TouchControls/Place", "wait 2" }) Program.Execute(line);
        var ground = LevelSaver.Instance.MainRoot;
        Assert.Equal(new[] { new Point(0, 0, 0), new Point(0, 1, 0) }, ground.GetMatrix().Keys.OrderBy(p => p.Y));
        // Delete removes the top block, the one the downward ray meets first.
        foreach (string line in new[] { "press TouchControls/Delete", "lift TouchControls/Delete", "wait 5" }) Program.Execute(line);
        Assert.Equal(new[] { new Point(0, 0, 0) }, ground.GetMatrix().Keys);
        Assert.Single(ground.GetComponentsInChildren<MultiBlock>());
    }

    // Place, delete and place again, on a stack of two block types: each delete takes the block out of its chunk (the
    // type's combined mesh loses its vertices), so the next place builds.
    [Fact]
    public void PlaceDeleteAndPlaceAgainKeepTheChunkMeshesInStep()
    {
        Program.Start(null);
        int exceptions = FrameLoop.ExceptionCount;
        var ground = LevelSaver.Instance.MainRoot;
        void Run(params string[] lines) { foreach (string line in lines) Program.Execute(line); }
        void Place() => Run("press TouchControls/Place", "lift TouchControls/Place", "wait 2",
            "press TouchControls/Place", "lift TouchControls/Place", "wait 2");
        void Delete() => Run("press TouchControls/Delete", "lift TouchControls/Delete", "wait 5");
        // Reads the vertex count of the ground's combined mesh child for one block type, named
        // "Mesh-" plus the type.
        int Vertices(BlockType type) => ground.transform.Find("Mesh-" + type).GetComponent<MeshFilter>().sharedMesh.vertexCount;
        // Puts inventory item 28 into bar slot 2 through the popup, closes it, and aims a unit
        // higher than the stacking test.
        Run("click InventoryButton", "click Canvas/InventoryPopup/Content#28", "click Canvas/InventoryPopup/QuickAccessInventoryPanel/Slot2",
            "click Canvas/InventoryPopup/AddButton", "click Canvas/InventoryPopup/CloseButton", "wait 10", "aim 0.25 2.7 0.25 0 -1 0.01");
        for (int i = 0; i < 3; i++) Place();
        // Three metal blocks are placed, so a third of the vertices is one block's share. For
        // example, 72 vertices give 24 per block.
        int block = Vertices(BlockType.MetalBlock) / 3;
        Assert.True(block > 0);
        for (int i = 0; i < 3; i++)
        {
            Delete();
            // Each delete must drop exactly one block's vertices, and each place must add them
            // back.
            Assert.Equal(2 * block, Vertices(BlockType.MetalBlock));
            Place();
            Assert.Equal(3 * block, Vertices(BlockType.MetalBlock));
        }
        // Key 3 selects bar slot 2, which holds the item added through the popup.
        Run("key Alpha3", "wait 10");
        Place();
        Place();
        // Two wood blocks on top of the metal stack give twice one block's vertices in the wood
        // mesh.
        Assert.Equal(2 * block, Vertices(BlockType.WoodBlock));
        Delete();
        Delete();
        Assert.Equal(0, Vertices(BlockType.WoodBlock));
        Place();
        Assert.Equal(block, Vertices(BlockType.WoodBlock));
        Assert.Equal(3 * block, Vertices(BlockType.MetalBlock));
        // The final stack fills cells y = 0 to 3: three metal blocks and one wood block.
        Assert.Equal(Enumerable.Range(0, 4).Select(y => new Point(0, y, 0)), ground.GetMatrix().Keys.OrderBy(p => p.Y));
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
    }

    // The touch buttons Change and ChangeReverse cycle through every registered tool, the mod blocks' too with no mod
    // installed, up to the gravity tool (its choice runs the package check, which ends the program).
    [Fact]
    public void ChangeCyclesThroughEveryToolUpToTheGravityTool()
    {
        Program.Start(null);
        Program.Execute("wait 10");
        int exceptions = FrameLoop.ExceptionCount;
        var build = Object.FindObjectOfType<DependencyInjector>().BuildController;
        var tools = build.ToolsControls.Keys.OrderBy(type => (int)type).ToList();
        // Steps through the tools ordered by enum value and wraps at both ends. From the first
        // tool, a step of −1 gives the last.
        BlockType Next(int step) => tools[(tools.IndexOf(build.SelectedItemType) + step + tools.Count) % tools.Count];
        var chosen = new HashSet<BlockType> { build.SelectedItemType };
        foreach (var (button, step) in new[] { ("Change", 1), ("ChangeReverse", -1) })
        {
            // Each direction starts again from slot 1's item.
            Program.Execute("key Alpha1");
            // Stops before the gravity tool, so the choice that ends the program is never made.
            while (Next(step) != BlockType.GravityTool)
            {
                var next = Next(step);
                Program.Execute("press TouchControls/" + button);
                Program.Execute("lift TouchControls/" + button);
                Assert.Equal(next, build.SelectedItemType);
                chosen.Add(next);
            }
        }
        // Between them, the two directions must have selected every tool except the gravity tool.
        Assert.Equal(tools.Where(type => type != BlockType.GravityTool).OrderBy(type => type), chosen.OrderBy(type => type));
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
    }

    // A saved world loads back: the scene starts again and the injector's load routine rebuilds the ground's blocks.
    [Fact]
    public void ASavedWorldIsRebuiltByTheLoadRoutine()
    {
        Program.Start(null);
        PlaceOnTheTerrain();
        var saver = LevelSaver.Instance;
        // Local positions of every placed block, compared in the same order after the load.
        var saved = saver.MainRoot.GetComponentsInChildren<MultiBlock>().Select(mb => mb.transform.localPosition).ToArray();
        saver.SaveName = "World";
        int exceptions = FrameLoop.ExceptionCount;
        // The result of SaveLegacyLevel is passed straight to the load, with a new LoadOrNewMenu
        // as its host.
        saver.LoadLevelFromFile(saver.SaveLegacyLevel(), new GameObject("Host").AddComponent<LoadOrNewMenu>());
        // 100 frames let the scene restart and the load routine finish before anything is checked.
        Frames(100);
        var injector = Object.FindObjectOfType<DependencyInjector>();
        Assert.False(injector.LoadingPanel.activeSelf);
        Assert.True(injector.FirstPersonController.enabled);
        Assert.Equal(saved, saver.MainRoot.GetComponentsInChildren<MultiBlock>().Select(mb => mb.transform.localPosition));
        Assert.All(saver.MainRoot.GetComponentsInChildren<MultiBlock>(), mb => Assert.Equal(BlockType.MetalBlock, mb.ItemType));
        Assert.Equal(exceptions, FrameLoop.ExceptionCount);
        // Cleared so the loaded level does not carry over into later tests.
        saver.CurrentLevel = null;
    }

    [Fact]
    public void AnOwnedPremiumBlockJoinsTheInventory()
    {
        // The item is marked owned before Start, so the inventory built with the scene includes it
        // while other premium items stay out.
        ItemCatalog.SharedCatalog.StoreOptionFlag("sci-fi-cab", true);
        Program.Start(null);
        var inventory = Object.FindObjectOfType<DependencyInjector>().QuickAccessPanel.Inventory;
        Assert.Contains(inventory.Blocks, block => block.Kind == BlockType.SciFiCab);
        Assert.DoesNotContain(inventory.Blocks, block => block.Kind == BlockType.VK1_A_Jet);
    }
}
