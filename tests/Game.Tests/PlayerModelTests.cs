/*
 * Checks how the player model is built, mirrored and animated, both from PlayerPrefs in a loaded
 * Level1 and for a duel where a network character code adds a second model. It also covers the
 * older PlayerControl on a hand-built player and the flattening of texture layers. AssertWorn
 * holds the checks shared by every model: the clone's name, the body and hair textures, and the
 * handed hat and stick.
 */
using UnityEngine;
using Xunit;

/// <summary>NewPlayerControl builds the player from its character code and the placeholder art.</summary>
public class PlayerModelTests : GameTest
{
    static NewPlayerControl Player => Find<NewPlayerControl>("Player");

    static Texture Skin(GameObject go) => go.GetComponentInChildren<Renderer>().material.mainTexture;

    static void AssertWorn(GameObject model, string look, string hat, string stick, string hand)
    {
        Assert.Equal(look + "(Clone)", model.name);
        var renderer = model.transform.Find(look).GetComponent<SkinnedMeshRenderer>();
        // The body's first material holds an unnamed texture 512 pixels wide.
        Assert.True(renderer.materials[0].mainTexture.name == null && renderer.materials[0].mainTexture.width == 512);
        // The hair texture takes its prefix from the look: "player_female_hoodie" gives
        // "player_female_hair_".
        Assert.StartsWith(look.Substring(0, look.LastIndexOf('_')) + "_hair_", renderer.materials[1].mainTexture.name);
        Assert.Equal("NODE_HAT", model.transform.Find("NODE_HAT/" + hat + "(Clone)").parent.name);
        // Hat and stick textures are named after the item and the hand, such as
        // "hat_cowboy_lefty".
        Assert.Equal(hat + "_" + hand, Skin(model.transform.Find("NODE_HAT").GetChild(0).gameObject).name);
        Assert.Equal(stick + "_" + hand, Skin(model.transform.Find("NODE_stick").GetChild(0).gameObject).name);
    }

    [Fact]
    public void TheCharacterIsBuiltFromItsCodeMirroredForALeftModelAndAnimated()
    {
        PlayerPrefs.SetInt("LeftModel", 1);
        PlayerPrefs.SetInt("player_sex", 0);
        PlayerPrefs.SetInt("player_shirt_type", 1);
        PlayerPrefs.SetInt("player_hat", 3);
        Open("Level1");
        var player = Player;
        AssertWorn(player.model, "player_female_hoodie", "hat_cowboy", "stick_wood", "lefty");
        Assert.Same(player.transform, player.model.transform.parent);
        Assert.Same(player.puck_node, Puck.transform.parent);
        Assert.Equal("NODE_PUCK", player.puck_node.name);
        // The left model is mirrored by a scale of -1 on every axis.
        Assert.Equal(new Vector3(-1, -1, -1), player.transform.localScale);
        // The player stands 2.25 units to the side of the puck's start, checked to 3 decimal
        // places.
        Assert.Equal(Scenes.PuckStart.x + 2.25f, player.transform.position.x, 3);

        var animation = player.model.animation;
        player.Shoot();
        Assert.True(animation.IsPlaying("shoot"));
        EngineHost.Run(1.1f);
        // A shot plays once and returns to idle within 1.1 s.
        Assert.True(animation.IsPlaying("idle") && !animation.IsPlaying("shoot"));
        player.DangleLeft();
        Assert.True(animation.IsPlaying("handle_forward"));
        player.DangleRight();
        Assert.True(animation.IsPlaying("handle_backward"));
        player.Celly();
        Assert.True(animation.IsPlaying("celly"));
        EngineHost.Run(5.1f);
        Assert.True(animation.IsPlaying("idle"));
    }

    [Fact]
    public void ADuelBuildsBothModelsRightHandedAndEachTurnSwapsThem()
    {
        PlayerPrefs.SetInt("LeftModel", 1);
        // LeftModel is set, yet both duel models below come out righty.
        Menu();
        var net = Find<NetworkInfo>("NetworkInfo");
        net.connected = true;
        net.mode = 1;
        // The opponent's character code, which gives the second model in AssertWorn below.
        net.oppCode = "0|1|2|0|1|1|1|0|1|1";
        net.goalPosns.push(Scenes.PuckStart + new Vector3(0, 0, 20));
        net.winds.push(0f);
        EngineHost.LoadScene("Level1");
        EngineHost.Run(0.5f);
        var player = Player;
        var models = player.GetComponentsInChildren<Animation>();
        GameObject own = models[0].gameObject, opponent = models[1].gameObject;
        Assert.Equal(2, models.Length);
        AssertWorn(own, "player_male_tshirt", "hat_cap_hfip", "stick_wood", "righty");
        AssertWorn(opponent, "player_female_hoodie", "hat_benchwarmer", "stick_goalie", "righty");
        // The opponent's model is shown first, and each opponent GetScore during the opponent's
        // turn swaps which model is shown.
        foreach (var (shown, hidden) in new[] { (opponent, own), (own, opponent) })
        {
            Assert.Equal(shown, player.model);
            Assert.Same(shown.transform.Find("NODE_PUCK"), player.puck_node);
            Assert.Equal(Vector3.zero, shown.transform.localPosition);
            // The hidden model is moved 10 units down instead of being removed.
            Assert.Equal(-10, hidden.transform.localPosition.y);
            net.myTurn = false;
            net.GetScore("0");
            // The puck moves to the other model's node, the one about to be shown.
            Assert.Same(hidden.transform.Find("NODE_PUCK"), Puck.transform.parent);
        }
        player.Celly();
        // A celly plays on both models at once.
        Assert.True(own.animation.IsPlaying("celly") && opponent.animation.IsPlaying("celly"));
    }

    [Fact]
    public void TheOlderPlayerScriptTakesTheLeftyTextureMirroredAndPlaysItsClips()
    {
        PlayerPrefs.SetInt("Lefthanded", 1);
        var player = Scenes.Make("Player");
        var model = (GameObject)Object.Instantiate(Resources.Load("3D Models/Characters/player_male/player_male_tshirt"));
        model.transform.parent = player.transform;
        var control = player.AddComponent<PlayerControl>();
        control.playerMat = new Material();
        control.leftyTexture = new Texture2D(1, 1);
        EngineHost.Frame();
        Assert.Same(control.leftyTexture, control.playerMat.mainTexture);
        // The older script mirrors only along z.
        Assert.Equal(-1, player.transform.localScale.z);
        Assert.True(model.animation.IsPlaying("idle"));
        control.DangleRight();
        // Here DangleRight plays handle_forward, whereas NewPlayerControl's DangleRight plays
        // handle_backward.
        Assert.True(model.animation.IsPlaying("handle_forward"));
        control.StartCoroutine(control.Celly());
        // Celly runs as a coroutine that plays "win" and goes back to idle within 3.1 s.
        Assert.True(model.animation.IsPlaying("win"));
        EngineHost.Run(3.1f);
        Assert.True(model.animation.IsPlaying("idle"));
    }

    [Fact]
    public void LaterLayersCoverEarlierOnesWhereverTheirAlphaIsAboveZero()
    {
        Color32 red = new Color32(255, 0, 0, 255), faint = new Color32(0, 255, 0, 1), clear = new Color32(0, 0, 255, 0);
        var bottom = new Texture2D(2, 2);
        var top = new Texture2D(2, 2);
        bottom.SetPixels32(new[] { red, red, red, clear });
        top.SetPixels32(new[] { clear, faint, new Color32(), clear });
        var caller = new GameObject("Caller").AddComponent<TextureCombineUtility>();
        Texture2D flat = TextureCombineUtility.Flatten(caller, new[] { bottom, top }, 2);
        // An alpha of 1 replaces the pixel below outright; where both layers are clear, the result
        // is the all-zero colour rather than either layer's.
        Assert.Equal(new[] { red, faint, red, new Color32() }, flat.GetPixels32());
    }
}
