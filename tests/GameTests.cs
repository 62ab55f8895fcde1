/*
 * Runs the game program end to end, the way the example host does. Each test gets a fresh
 * temporary working directory, en-US UI culture and console output captured in a StringWriter,
 * then calls Host.Start. The test drives play by sending command lines through Host.Run ("click",
 * "goto", "fire", "wait", "drag", "tap"). It then reads game state through named objects from
 * Host.Find, tagged objects in Engine.Objects, LandscapeSystem.amountBlocks, PlayerPrefs and the
 * captured log. Dispose returns to the starting directory and deletes the temporary one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using RENNOTIA;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as `dotnet run --project example` does, in a working directory of its own
/// (its PlayerPrefs), and plays it with the host's commands.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so this is the directory in force before
    /// the test switches to its temporary one.
    /// </summary>
    readonly string home = Directory.GetCurrentDirectory();
    /// <summary>
    /// xUnit builds a new instance per test, so each test has its own directory, deleted
    /// recursively in Dispose.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Directory.SetCurrentDirectory(dir);
        // Fixing the culture makes the menu start in English; MenuStartsInTheMachinesLanguage sets
        // another culture and calls Host.Start again.
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Console.SetOut(log);
        Host.Start();
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(home);
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Commands run in the given order, each to completion, before the next is sent.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Host.Run);
    static void NewGame() => Run("click MainMenu Play false");
    static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    static bool Shown(string name) => Host.Find(name).activeSelf;
    static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Counts of the first count block types, five by default, copied so later play does not change
    /// the array a test compares.
    /// </summary>
    static int[] Blocks(int count = 5) => LandscapeSystem.amountBlocks.Take(count).ToArray();
    /// <summary>
    /// Single throws unless exactly one PlayerScript exists, so any use also checks there is one
    /// player.
    /// </summary>
    static PlayerScript Player => UnityEngine.Object.FindObjectsOfType<PlayerScript>().Single();
    static GameObject[] Active(string tag) => Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    /// <summary>
    /// Splitting yields one more piece than there are matches: a log holding "::ShowAd()" twice
    /// splits into 3 pieces, giving 2.
    /// </summary>
    int Logged(string text) => log.ToString().Split(text).Length - 1;

    [Fact]
    public void MenuChangesLanguageOfTextsAndFlagsFallingBackToEnglish()
    {
        Assert.Equal("New game", Text("NewGame"));
        Run("click MainMenu NextLanguage");
        Assert.Equal("Новая игра", Text("NewGame"));
        Assert.Equal("flag_Russian", Get<Image>("Flag").sprite.name);
        // From Russian, two steps back land on Japanese, whose texts are then checked while the
        // title keeps its English text.
        Run("click MainMenu PrevLanguage", "click MainMenu PrevLanguage");
        Assert.Equal("flag_Japanese", Get<Image>("FlagMini").sprite.name);
        Assert.Equal("ニューゲーム", Text("NewGame"));
        Assert.Equal("Block Survival", Text("Title"));
    }

    [Fact]
    public void MenuStartsInTheMachinesLanguage()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        // A second start after the culture change rebuilds the menu under de-DE.
        Host.Start();
        Assert.Equal("flag_German", Get<Image>("Flag").sprite.name);
        Assert.Equal("Neues Spiel", Text("NewGame"));
    }

    [Fact]
    public void ASaveIsLoadedOnlyOnContinue()
    {
        NewGame();
        // The ad reward and save come first; then "Play false" starts fresh, so the saved blocks
        // and unlocks must not appear.
        Run("click Ads ShowRewardAd", "click SaveLoad Save", "click CanvasManager QuitGame", "click MainMenu Play false");
        Assert.Equal(0, LandscapeSystem.amountBlocks[2]);
        Assert.True(Shown("Lock0"));
        Assert.True(Shown("Tutorial"));
        // Only "Play true" restores the two blocks of type 2, the unlock and the finished
        // tutorial.
        Run("click CanvasManager QuitGame", "click MainMenu Play true");
        Assert.Equal(2, LandscapeSystem.amountBlocks[2]);
        Assert.False(Shown("Lock0"));
        Assert.False(Shown("Tutorial"));
    }

    [Fact]
    public void WorldHasBlocksAndFilledBoxesOnTheMap()
    {
        NewGame();
        GameObject[] blocks = Active("Block"), boxes = Active("Box");
        Assert.Equal(30, blocks.Length);
        Assert.Equal(21, boxes.Length);
        foreach (GameObject o in blocks.Concat(boxes))
        {
            Assert.InRange(o.transform.position.x, -400, 80);
            Assert.InRange(o.transform.position.z, -400, 200);
            // Blocks sit at y -0.1 and boxes at 0.5, compared to three decimals.
            Assert.Equal(o.tag == "Block" ? -0.1f : 0.5f, o.transform.position.y, 3);
        }
        foreach (BoxScript box in boxes.Select(b => b.GetComponent<BoxScript>()))
        {
            Assert.All(box.items, i => Assert.InRange(i, -1, 4));
            // A slot count of -1 marks an empty slot; boxes with ishutBox set hold 8 to 11, the
            // others 1 to 4.
            Assert.All(box.nums, n => Assert.True(n == -1 || (box.ishutBox ? n >= 8 && n <= 11 : n >= 1 && n <= 4)));
        }
    }

    [Fact]
    public void MiningABlockWithFire1Held()
    {
        NewGame();
        Run("goto Block");
        Vector3 eye = Player.transform.position;
        BlockManager block = Active("Block").Select(b => b.GetComponent<BlockManager>())
            .OrderBy(b => (b.transform.position - eye).magnitude).First();
        Run("fire 1.5");
        // The destroyed component must compare equal to null, yet its blockType is still read on
        // the next lines.
        Assert.True(block == null);
        Assert.Equal(29, Active("Block").Length);
        // Mining wood yields two blocks of that type, any other type one.
        Assert.Equal(block.blockType == BlockType.WOOD ? 2 : 1, LandscapeSystem.amountBlocks[(int)block.blockType]);
    }

    [Fact]
    public void ABlockTakesOneHitPerHalfSecondAndHealsAfterTwo()
    {
        NewGame();
        Run("goto Block", "fire 0.3");
        Slider health = Engine.Objects.Single(o => o.name == "Health" && o.activeInHierarchy).GetComponent<Slider>();
        // Expected value is 1 - 0.501 = 0.499, compared to three decimals.
        Assert.Equal(1 - 0.167f * 3, health.value, 3);
        Run("wait 2.2");
        // After 2.2 seconds without hits the bar is hidden and reset to full, so the next 0.3
        // seconds of firing gives the same 0.499.
        Assert.False(health.gameObject.activeSelf);
        Assert.Equal(1f, health.value);
        Run("fire 0.3");
        Assert.Equal(1 - 0.167f * 3, health.value, 3);
    }

    [Fact]
    public void LootBoxShowsItsSlotsAndIsTakenOnce()
    {
        NewGame();
        BoxScript box = Get<BoxScript>("HugeBox");
        int[] expected = new int[5];
        // Sums counts per item type over filled slots only: slots holding type 2 with counts 3 and
        // 1 give expected[2] = 4.
        for (int i = 0; i < 6; i++) if (box.nums[i] > 0) expected[box.items[i]] += box.nums[i];
        Run("goto HugeBox", "click BoxSystem OpenVisibleBox");
        Assert.True(Shown("BoxPanel"));
        for (int i = 0; i < 6; i++)
        {
            // A slot number shows only when the slot holds something.
            Assert.Equal(box.nums[i] > 0, Get<Text>("SlotNum" + i).enabled);
            if (box.nums[i] > 0) Assert.Equal(box.nums[i].ToString(), Text("SlotNum" + i));
        }
        // Closed untaken, then opened at no box: the hidden slots give nothing.
        Run("click BoxSystem CloseBox", "goto Door", "click BoxSystem OpenVisibleBox", "click BoxSystem AddBlocks");
        Assert.Equal(new int[5], Blocks());
        // Taken after turning away: the box that was opened is emptied all the same.
        Run("goto HugeBox", "click BoxSystem OpenVisibleBox", "goto Door", "click BoxSystem AddBlocks", "click BoxSystem CloseBox");
        Assert.Equal(expected, Blocks());
        Assert.All(box.nums, n => Assert.Equal(-1, n));
        Assert.False(Shown("BoxPanel"));
    }

    [Fact]
    public void InventoryShowsTheBlockCounts()
    {
        NewGame();
        Run("click TestScript Button1", "click CanvasManager OpenInv");
        Assert.True(Shown("Inventory"));
        // Button1 gives five of types 2, 3 and 4, shown in the first nine amount texts as strings.
        Assert.Equal(new[] { "0", "0", "5", "5", "5", "0", "0", "0", "0" }, Enumerable.Range(0, 9).Select(i => Text("Amount" + i)));
        Run("click CanvasManager CloseInv");
        Assert.False(Shown("Inventory"));
    }

    [Fact]
    public void PauseReleasesFire1ThenResumeAndQuitToTheMenu()
    {
        NewGame();
        // Fire1 is held before pausing, so the pause must release it.
        CrossPlatformInputManager.SetButtonDown("Fire1");
        Run("click CanvasManager OnPause");
        Assert.False(CrossPlatformInputManager.GetButton("Fire1"));
        Assert.True(Shown("Pause"));
        Assert.False(Shown("Buttons"));
        Run("click CanvasManager ClosePause");
        Assert.False(Shown("Pause"));
        Assert.True(Shown("Buttons"));
        Run("click CanvasManager QuitGame");
        // Quitting returns to the menu: one MainMenu remains and no CanvasManager.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MainMenu>());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<CanvasManager>());
    }

    [Fact]
    public void ShopOpensOnATapOfItsItem()
    {
        NewGame();
        Run("click CanvasManager OpenInv", "tap ShopItem");
        Assert.True(Shown("Shop"));
        Assert.False(Shown("Inventory"));
        Run("click CanvasManager CloseShop Shop");
        Assert.False(Shown("Shop"));
        Assert.True(Shown("Buttons"));
    }

    [Fact]
    public void StarterPackIsOfferedAfterTenSecondsAndRewarded()
    {
        NewGame();
        Run("wait 9");
        // The starter pack must be offered between 9 and 10.5 seconds after the game starts.
        Assert.False(Shown("StartPack"));
        Run("wait 1.5");
        Assert.True(Shown("StartPack"));
        Run("click Ads ShowRewardAd");
        // The reward gives two of types 2 to 4 and removes Lock0 and Lock3.
        Assert.Equal(new[] { 0, 0, 2, 2, 2 }, Blocks());
        Assert.Equal(new[] { false, true, true, false }, Enumerable.Range(0, 4).Select(i => Shown("Lock" + i)));
    }

    [Fact]
    public void HealthAndWaterRewardsFillTheirBars()
    {
        NewGame();
        Player.health.CurValue = 0.3f;
        Player.thirst.CurValue = 0.2f;
        Run("click Ads AddHP", "click Ads AddWater");
        Assert.Equal(1f, Get<Image>("HealthBar").fillAmount);
        // Health must be exactly full; thirst only to two decimals.
        Assert.Equal(1f, Get<Image>("ThirstBar").fillAmount, 2);
    }

    [Fact]
    public void TimedAdsComeTwentySecondsAfterLaunchAndARewardedAdPutsThemOff()
    {
        NewGame();
        Run("wait 19.5");
        // Counts ad calls written to the captured console; the first timed ad falls between 19.5
        // and 20.5 seconds.
        Assert.Equal(0, Logged("::ShowAd()"));
        Run("wait 1");
        Assert.Equal(1, Logged("::ShowAd()"));
        // After the water reward no timed ad comes within 119 seconds, and one does by 121.
        Run("click Ads AddWater", "wait 119");
        Assert.Equal(1, Logged("::ShowAd()"));
        Run("wait 2");
        Assert.Equal(2, Logged("::ShowAd()"));
    }

    [Fact]
    public void CraftingNeedsItsBlocksSpendsThemAndUnlocks()
    {
        NewGame();
        Run("click TestScript Button1", "click CanvasManager OnShop Craft", "click ReceptManager OpenCraftPanel", "click ReceptManager SelectItem 0");
        // With five each of types 2 to 4, recipe 0 cannot be crafted, shown by a button that
        // cannot be pressed and a red of 0.8 on its icon.
        Assert.False(Get<Button>("CraftButton").interactable);
        Assert.Equal(0.8f, Get<Image>("Icon0").color.r);
        // A block type in two slots must cover both: five of type 2 are short of 3 + 3.
        Get<ReceptManager>("ReceptManager").recipe[1] = new Vector3(2, 2, 3);
        // recipe holds the block type for each of three slots and numOfItems the count per slot.
        Get<ReceptManager>("ReceptManager").numOfItems[1] = new Vector3(3, 3, 1);
        Run("click ReceptManager OpenCraftPanel", "click ReceptManager SelectItem 1");
        Assert.False(Get<Button>("CraftButton").interactable);
        Assert.Equal(0.8f, Get<Image>("Icon1").color.r);
        // After Button3, recipe 0 becomes craftable.
        Run("click TestScript Button3", "click ReceptManager SelectItem 0");
        Assert.True(Get<Button>("CraftButton").interactable);
        Run("click ReceptManager Craft");
        Assert.True(Shown("CraftProgress"));
        // The craft spends its blocks at once and unlocks Lock0 before the progress panel closes,
        // which happens within 4 seconds.
        Assert.Equal(new[] { 4, 4, 9, 10, 10 }, Blocks());
        Assert.False(Shown("Lock0"));
        Run("wait 4");
        Assert.False(Shown("CraftProgress"));
        Assert.Equal(0.8f, Get<Image>("Icon0").color.g);
    }

    [Fact]
    public void CraftingByAdUnlocksWithoutBlocks()
    {
        NewGame();
        // An ad-paid craft of item 9 unlocks it while all block counts stay zero.
        Run("click ReceptManager SelectItem 9", "click ReceptManager RewardCraft", "wait 4");
        Assert.False(Shown("Lock9"));
        Assert.Equal(new int[5], Blocks());
    }

    [Fact]
    public void MissionsCountOnlyTheCurrentOne()
    {
        NewGame();
        Assert.Equal("Mine wood", Text("Mission"));
        // An action of type 1 during mission 0 must not advance the mission.
        MissionManager.Instance.MissionAction(1);
        Assert.Equal(0, MissionManager.Instance.currentMission);
        // A clone of the WOOD object is placed at (0, -0.1, 5) to give a wood block to mine.
        UnityEngine.Object.Instantiate(Host.Find("WOOD"), new Vector3(0, -0.1f, 5), Quaternion.identity);
        Run("goto WOOD", "fire 1.5");
        Assert.Equal("Mission complete!", Text("Mission"));
        // "Mission complete!" shows for up to 3 seconds before the next mission text.
        Run("wait 3");
        Assert.Equal("Mine iron", Text("Mission"));
    }

    [Fact]
    public void NightAndDayChangeMusicFogAndSun()
    {
        NewGame();
        Assert.Equal("08:20", Text("Time"));
        // Clock starts at 08:20; 176 seconds later it is night: night music, fog off, sun between
        // 0.25 and 0.35. 165 seconds after that, day music and fog return.
        Run("wait 176");
        Assert.Equal("night", Get<AudioSource>("LandscapeSystem").clip.name);
        Assert.False(RenderSettings.fog);
        Assert.InRange(Get<Light>("Sun").intensity, 0.25f, 0.35f);
        Run("wait 165");
        Assert.Equal("day", Get<AudioSource>("LandscapeSystem").clip.name);
        Assert.True(RenderSettings.fog);
    }

    [Fact]
    public void BedLetsSleepOnlyAtNightAndSleepHealsAndWakesAtNoon()
    {
        NewGame();
        Run("goto Bed", "wait 0.5");
        // In daytime the bed shows NoSleep instead of the sleep button, and walking away hides it.
        Assert.True(Shown("NoSleep"));
        Assert.False(Shown("SleepButton"));
        Run("goto Door", "wait 0.5");
        Assert.False(Shown("NoSleep"));
        Run("goto Bed", "wait 176");
        Assert.False(Shown("NoSleep"));
        Assert.True(Shown("SleepButton"));
        // By nightfall thirst has drained health to zero, so sleeping must restore it to at least
        // 0.99.
        Assert.Equal(0f, Player.health.CurValue);
        Run("click Camera Sleep");
        Assert.InRange(Player.health.CurValue, 0.99f, 1f);
        Run("wait 4");
        // Only the first four characters are compared, so any time from 12:00 to 12:09 passes.
        Assert.Equal("12:0", Text("Time").Substring(0, 4));
        Assert.Equal("day", Get<AudioSource>("LandscapeSystem").clip.name);
    }

    [Fact]
    public void SaveHoldsBlocksAndLocksAsOneForUnlockedAndMinusOneForLocked()
    {
        NewGame();
        Run("click TestScript Button4", "click SaveLoad Save");
        Assert.True(Shown("SaveProgress"));
        // Button4 unlocks items 6 and 7. The save then writes saveCur -1, ten blocks of type 2, -1
        // for locked item 0 and 1 for unlocked item 6.
        Assert.Equal(-1, PlayerPrefs.GetInt("saveCur"));
        Assert.Equal(10, PlayerPrefs.GetInt("AmountBlock2"));
        Assert.Equal(-1, PlayerPrefs.GetInt("LockImage0"));
        Assert.Equal(1, PlayerPrefs.GetInt("LockImage6"));
        Run("wait 4");
        Assert.False(Shown("SaveProgress"));
    }

    [Fact]
    public void UnlockedWeaponsStayUnlockedInTheNextGame()
    {
        NewGame();
        Run("click TestScript Button4", "click CanvasManager QuitGame", "click MainMenu Play false");
        // Without loading a save, items 6 and 7 stay unlocked in the next game while item 0 stays
        // locked.
        Assert.Equal(new[] { true, false, false }, new[] { 0, 6, 7 }.Select(i => Shown("Lock" + i)));
    }

    [Fact]
    public void TestButtonsAddBlocksAndUnlock()
    {
        NewGame();
        Run("click TestScript Button1");
        Assert.Equal(new[] { 0, 0, 5, 5, 5 }, Blocks());
        Run("click TestScript Button2");
        // Button2 adds twenty to each of the first five types on top of Button1's five of types 2
        // to 4.
        Assert.Equal(new[] { 20, 20, 25, 25, 25 }, Blocks());
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => Shown("Lock" + i)));
    }

    [Fact]
    public void KeyOpensTheDoorWhenThePlayerWalksIntoIt()
    {
        NewGame();
        Collider door = Get<Collider>("Door");
        Run("goto Key 3");
        // With "goto Key 3" the door collider stays enabled; "goto Key 0" removes the key,
        // disables the collider and leaves the door at z = 3.
        Assert.True(door.enabled);
        Run("goto Key 0");
        Assert.False(door.enabled);
        Assert.Equal(3, door.transform.position.z);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Key");
    }

    [Fact]
    public void TorchSliderSetsTheTorchLight()
    {
        NewGame();
        Run("drag 100 60", "wait 0.1");
        // Dragging to 60 and to 10 must both give the torch an intensity of 1.5.
        Assert.Equal(1.5f, Get<Light>("Torch").intensity, 3);
        Run("drag 100 10", "wait 0.1");
        Assert.Equal(1.5f, Get<Light>("Torch").intensity, 3);
    }

    [Fact]
    public void ThirstTakesHealthUntilDeathThenRestart()
    {
        NewGame();
        Run("wait 99");
        // Health is still full with no death screen after 99 seconds. By 121 seconds thirst is
        // zero and the death screen shows. Restart hides it and refills health.
        Assert.Equal(1f, Player.health.CurValue);
        Assert.False(Shown("Death"));
        Run("wait 22");
        Assert.Equal(0f, Player.thirst.CurValue);
        Assert.True(Shown("Death"));
        Run("click CanvasManager Restart");
        Assert.False(Shown("Death"));
        Assert.Equal(1f, Player.health.CurValue);
    }
}
