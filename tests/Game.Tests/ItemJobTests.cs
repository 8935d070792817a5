using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using static System.Linq.Enumerable;
using System.Text.Json;
using Xunit;

/// <summary>
/// The battle items from the host: the item bar, buying with gold, drops after a cut and the gold
/// shown. Saves start at a chosen level, its phase and those before won with three stars and
/// their tutorials not done.
/// </summary>
public class ItemJobTests
{
    [Fact]
    public void OwnedItemsFromTheBarActInTheBattleAndTheirCountsGoDownAndAreSaved()
    {
        // Level 41 (tutorial done): a loose obstacle at y=3.9, one dart running along y=0.
        string folder = SaveSetup.Played(Repeat(3, 45).ToArray(), 41, tutorials: false, more: file =>
        {
            file.Save<int>("Item.num_1", 2);
            file.Save<int>("Item.num_2", 1);
            file.Save<int>("Item.num_3", 1);
            file.Save<bool>("tutorial_41", true);
        });
        string[] screens = HostRun.Screens(HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 0.5; screen; "
            + "click Button_Prop3; wait 1.5; touch " + Slash(3.9f) + "; wait 0.5; screen; "
            + "click Button_Prop1; wait 0.2; click Button_Prop1; wait 2; screen; "
            + "touch " + Slash(0) + "; wait 1.5; screen; click Button_Prop2; wait 1; screen", folder));

        Assert.Contains("Text_Num: 2\n  Text_Num: 1\n  Text_Num: 1\n", screens[0]);
        Assert.Contains("Button_Prop1, Button_Prop2, Button_Prop3, Button_Prop4 (off)", screens[0]);
        // Power blade: the cut goes through the loose obstacle (and cuts it).
        Assert.Contains("[sound] Effect_Battle_Item_Use_FireSlade", screens[1]);
        Assert.Contains("area left 91.8%", screens[1]);
        // Two shields: the strip counts them; touching the dart breaks one and the battle goes on.
        Assert.Contains("Text_Num: 1\n  Text_Num: 2\n", screens[2]);
        Assert.Contains("[sound] Effect_Battle_Item_ShieldBroke", screens[3]);
        Assert.Contains("battle: Battle_Running, area left 91.8%, darts 1", screens[3]);
        Assert.DoesNotContain("Text_Num: 2", screens[3]);
        // Bomb: the dart is gone, and shield and bomb have nothing left to act on.
        Assert.Contains("darts 0", screens[4]);
        Assert.Contains("Button_Prop1 (off), Button_Prop2 (off), Button_Prop3,", screens[4]);
        Assert.Equal(0, Saved(folder, "Item.num_1"));
        Assert.Equal(0, Saved(folder, "Item.num_2"));
        Assert.Equal(0, Saved(folder, "Item.num_3"));

        // Level 59: transform turns its one unslashable dart into bamboo, so it cannot be used again.
        folder = SaveSetup.Played(Repeat(3, 60).ToArray(), 59, tutorials: false, more: file => file.Save<int>("Item.num_4", 1));
        screens = HostRun.Screens(HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 0.5; screen; "
            + "click Button_Prop4; wait 0.5; screen", folder));
        Assert.Contains("Button_Prop3, Button_Prop4\n", screens[0]);
        Assert.Contains("[sound] Effect_Battle_Item_Use_Transform", screens[1]);
        Assert.Contains("Button_Prop4 (off)", screens[1]);
        Assert.Contains("darts 2", screens[1]);
        Assert.Equal(0, Saved(folder, "Item.num_4"));
    }

    [Fact]
    public void AnItemWithNoneOwnedOpensTheBuyBoxWhichSellsForGoldOnly()
    {
        string folder = SaveSetup.Played(Repeat(3, 15).ToArray(), 12, tutorials: false, more: file => file.Save<int>("params.Gold", 350));
        string[] screens = HostRun.Screens(HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 0.5; "
            + "click Button_Prop2; wait 1; screen; click Button_Buy; wait 0.1; screen; wait 2; screen; "
            + "click Button_Prop1; wait 1; screen; click Button_Buy; wait 0.3; screen; click Button_Close; wait 1; screen", folder));

        Assert.Contains("[U_BuyItemsUI]\n  Text_Name: Bomb", screens[0]);
        Assert.Contains("Text_ItemNum: X3\n  Text_Cost: 300\n  buttons: Button_Buy, Button_Close\n", screens[0]);
        Assert.Contains("Text_Gold: 350", screens[0]);
        Assert.Contains("Text_Gold: 50", screens[1]);
        Assert.DoesNotContain("[U_BuyItemsUI]", screens[2]);
        Assert.Contains("Text_Num: 3", screens[2]);
        // Too little gold for a shield: the box says so and keeps the gold button, since the
        // stand-in's video is never ready.
        Assert.Contains("Text_Name: Shield", screens[3]);
        Assert.DoesNotContain("Button_Video", screens[3]);
        Assert.Contains("Text_Tip: Not enough gold.", screens[4]);
        Assert.Contains("Text_Gold: 50", screens[4]);
        Assert.DoesNotContain("[U_BuyItemsUI]", screens[5]);
        Assert.Equal(3, Saved(folder, "Item.num_2"));
        Assert.Equal(50, Saved(folder, "params.Gold"));
        Assert.Null(SavedOrNull(folder, "Item.num_1"));
    }

    [Fact]
    public void ADroppedItemIsShownAndATouchCollectsIt()
    {
        // Level 5's tutorial drops a coin on the first cut (y=2 across the square), where the
        // cut crossed the shape: (0,2). The battle waits for the touch.
        string folder = SaveSetup.Played(Repeat(3, 5).ToArray(), 5, tutorials: false, more: file => file.Save<int>("params.Gold", 100));
        string[] screens = HostRun.Screens(HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 0.5; touch "
            + Slash(2) + "; wait 1; screen; touch 540 1152; wait 0.5; screen; click Button_Pause; wait 1; click Button_ChooseLevel; wait 3; screen", folder));
        int gold = Saved(folder, "params.Gold");
        Assert.Contains("Text_Tutorial: Tap the drop to collect it!", screens[0]);
        Assert.Contains("battle: Battle_Pause", screens[0]);
        Assert.Contains("[sound] Effect_Battle_Item_Get_Coin", screens[1]);
        Assert.DoesNotContain("Text_Tutorial", screens[1]);
        Assert.Contains("battle: Battle_Running", screens[1]);
        Assert.InRange(gold, 101, 105);
        // The level list's gold follows it.
        Assert.Contains("Text_Gold: " + gold + "\n", screens[2]);

        // Level 31's tutorial drops a sandglass: collecting it uses it at once.
        folder = SaveSetup.Played(Repeat(3, 35).ToArray(), 31, tutorials: false);
        screens = HostRun.Screens(HostRun.Play("wait 2; click Button_Play; wait 5; click Button_Start; wait 0.5; touch "
            + Slash(2) + "; wait 1; screen; touch 540 1152; wait 0.5; screen", folder));
        Assert.Contains("Text_Tutorial: Tap the Sandglass to slow the darts!", screens[0]);
        Assert.Contains("[sound] Effect_Battle_Item_Use_Slow", screens[1]);
        Assert.Contains("battle: Battle_Running", screens[1]);
        Assert.Null(SavedOrNull(folder, "Item.num_5"));
    }

    private static int Saved(string folder, string key)
    {
        return SavedOrNull(folder, key) ?? throw new KeyNotFoundException(key);
    }

    private static int? SavedOrNull(string folder, string key)
    {
        using (JsonDocument save = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "ES3SettingsFile"))))
        {
            return save.RootElement.TryGetProperty(key, out JsonElement value) ? value.GetInt32() : (int?)null;
        }
    }

    /// <summary>
    /// A finger across the battle at world height y, one point a frame from x=-4 to 4; the middle
    /// step spans 2.4 units, as a quick swipe does, so it crosses a small obstacle in one frame.
    /// </summary>
    private static string Slash(float y)
    {
        return string.Join(" ", new[] { -4, -3.2f, -2.4f, -1.2f, 1.2f, 2.4f, 3.2f, 4 }.Select(x => string.Format(CultureInfo.InvariantCulture,
            "{0:0} {1:0}", 540 + 96 * x, 960 + 96 * y)));
    }
}
