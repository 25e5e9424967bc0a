/*
 * Builds a small Store scene of named and tagged objects, drives it with UICamera clicks and reads
 * coins, owned items and button states back from labels, sprites and PlayerPrefs. The constructor
 * registers Store as that scene's builder, so every test starts from the same layout. Each item is
 * a button with a child Sprite and Label: the sprite name reads "active", "inactive" or "locked"
 * and the label shows the price. Purchases go through an EtceteraAndroid alert, and the tests
 * allow a second and a half for the loading wheel and the model rebuild.
 */
using UnityEngine;
using Xunit;

/// <summary>The store: coins, locked and owned items, the purchase alert, tabs and the rebuilt model.</summary>
public class StoreTests : GameTest
{
    public StoreTests() => EngineHost.Scenes["Store"] = Store;

    /// <summary>The objects the store's scripts look up by name and tag, with the items on sale.</summary>
    static void Store()
    {
        Scenes.Make("Player", "Player", null, typeof(NewPlayerControl));
        // The LoadingWheel object is handed over as the prefab, so its copies appear as
        // "LoadingWheel(Clone)".
        Scenes.Make("StoreManager", null, null, typeof(StoreManager)).GetComponent<StoreManager>().loadingWheelPrefab = Scenes.Make("LoadingWheel");
        Scenes.Make("CreditLabel", null, null, typeof(UILabel));
        Scenes.Make("DragPanel", null, null, typeof(UIDraggablePanel));
        // One tab per ClothingType value, named after it.
        foreach (ClothingType type in System.Enum.GetValues(typeof(ClothingType)))
            Widget(type + "Tab", null, typeof(StoreTab), typeof(BoxCollider)).GetComponent<StoreTab>().type = type;
        // Shirt 0 and hat 2 are free, hat 3 costs 100, and the pants and stick grids stay empty.
        Item("ShirtGrid", "player_tshirt_style", 0, 0);
        Scenes.Make("PantsGrid");
        Item("HatGrid", "player_hat", 2, 0);
        Item("HatGrid", "player_hat", 3, 100);
        Scenes.Make("StickGrid");
        // A free "player_sex" button, with no index set.
        var sex = Widget("player_sex-0", null, typeof(FreeStoreButton)).GetComponent<FreeStoreButton>();
        sex.category = "player_sex";
    }

    /// <summary>
    /// Every widget gets a child Sprite starting as "inactive" and a child Label, which Part and
    /// Sprite read.
    /// </summary>
    static GameObject Widget(string name, GameObject parent, params System.Type[] types)
    {
        var go = Scenes.Make(name, null, parent, types);
        Scenes.Make("Sprite", null, go, typeof(UISprite)).GetComponent<UISprite>().spriteName = "inactive";
        Scenes.Make("Label", null, go, typeof(UILabel));
        return go;
    }

    static void Item(string grid, string category, int index, int cost)
    {
        // Reuses the grid when it exists, so both hats land in one grid.
        var button = Widget(category + "-" + index, GameObject.Find(grid) ?? Scenes.Make(grid), typeof(StoreButton)).GetComponent<StoreButton>();
        button.category = category;
        button.index = index;
        button.cost = cost;
    }

    /// <summary>
    /// GetComponentInChildren checks the object itself before its children; these buttons have no
    /// sprite or label of their own, so the child's is returned.
    /// </summary>
    static T Part<T>(string button) => GameObject.Find(button).GetComponentInChildren<T>();

    static string Sprite(string button) => Part<UISprite>(button).spriteName;

    static void Click(string button)
    {
        // One frame after the click, so the handler's effects are visible.
        UICamera.Click(GameObject.Find(button));
        EngineHost.Frame();
    }

    [Fact]
    public void AFirstVisitHasNoCoinsTheDefaultItemsAndRefusesALockedOne()
    {
        Open("Store");
        Assert.Equal("0 Coins", Text("CreditLabel"));
        // A first visit writes 0 credit and the default unlocked list, and the hat grid stays
        // inactive until its tab is chosen.
        Assert.Equal(0, PlayerPrefs.GetInt("credit", -1));
        Assert.Equal("player_tshirt_style-0|player_pants_style-0|player_hat-2|player_stick-2", PlayerPrefs.GetString("unlocked_clothing"));
        Assert.Equal("active", Sprite("ShirtTab"));
        Assert.Equal("active", Sprite("player_tshirt_style-0"));
        Assert.Null(GameObject.Find("HatGrid"));

        Click("HatTab");
        Assert.Null(GameObject.Find("ShirtGrid"));
        Assert.Equal("active", Sprite("HatTab"));
        Assert.Equal("inactive", Sprite("ShirtTab"));
        Assert.Equal("active", Sprite("player_hat-2"));
        Assert.Equal("locked", Sprite("player_hat-3"));
        Assert.Equal("100 C", Part<UILabel>("player_hat-3").text);

        // Without funds a locked item only raises an alert; clicking the owned hat 2 must keep the
        // same model, show no wheel and leave the buttons unlocked.
        Click("player_hat-3");
        Assert.Equal("Not Enough Funds", EtceteraAndroid.alerts[0][0]);
        var model = Find<NewPlayerControl>("Player").model;
        Click("player_hat-2");
        EngineHost.Run(1.5f);
        Assert.Same(model, Find<NewPlayerControl>("Player").model);
        Assert.Null(GameObject.Find("LoadingWheel(Clone)"));
        Assert.False(StoreManager.lockButtons);
        Assert.Equal("locked", Sprite("player_hat-3"));
    }

    [Fact]
    public void ALockedItemIsBoughtOnlyWhenTheAlertSaysBuyAndEachChoiceRebuildsTheModel()
    {
        PlayerPrefs.SetInt("credit", 150);
        Open("Store");
        Assert.Equal("150 Coins", Text("CreditLabel"));
        var player = Find<NewPlayerControl>("Player");
        Assert.Equal("hat_cap_hfip(Clone)", player.hat.name);
        Click("HatTab");
        // Both passes must raise the purchase alert with credit still 150, so the second pass
        // shows that Cancel bought nothing.
        foreach (string answer in new[] { "Cancel", "Buy" })
        {
            Click("player_hat-3");
            Assert.Equal(new[] { "Purchase", "Are you sure you'd like to buy this item?", "Buy", "Cancel" }, EtceteraAndroid.alerts[^1]);
            Assert.Equal(150, StoreManager.credit);
            EtceteraAndroidManager.alertButtonClicked(answer);
        }
        // After Buy the wheel shows; 1.5 s later credit is 50, hat 3 is unlocked, logged, shown
        // active and priceless, and the hat is rebuilt.
        Assert.NotNull(GameObject.Find("LoadingWheel(Clone)"));
        EngineHost.Run(1.5f);
        Assert.Equal("50 Coins", Text("CreditLabel"));
        Assert.Equal(50, PlayerPrefs.GetInt("credit"));
        Assert.EndsWith("|player_hat-3", PlayerPrefs.GetString("unlocked_clothing"));
        Assert.Equal(new[] { "android:bought_player_hat-3" }, FlurryAndroid.events);
        Assert.Equal("active", Sprite("player_hat-3"));
        Assert.Equal("", Part<UILabel>("player_hat-3").text);
        Assert.Equal("hat_cowboy(Clone)", player.hat.name);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.Null(GameObject.Find("LoadingWheel(Clone)"));

        // The free button starts unselected; clicking it must rebuild a female model and leave the
        // buttons unlocked.
        Assert.Equal("inactive", Sprite("player_sex-0"));
        Click("player_sex-0");
        EngineHost.Run(1.5f);
        Assert.Equal("player_female_tshirt(Clone)", player.model.name);
        Assert.Equal("active", Sprite("player_sex-0"));
        Assert.False(StoreManager.lockButtons);
    }
}
