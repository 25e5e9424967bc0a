/*
 * Plays two-player games through a local relay, with the test acting as the opponent's phone over
 * a raw TCP connection. The constructor points PhotonNetwork at the relay and registers builders
 * for the scenes the lobby and the match load. Connect, Match and Begin walk the lobby up to a
 * running level. Each message from the opponent goes through Tell, which waits for
 * PhotonNetwork.received to rise and then runs two frames. Opponent.Next reads the game's outgoing
 * messages in order and skips the rest. Dispose closes the opponent's connection, then the game's,
 * then the relay.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Two-player games through the relay in stubs/PhotonServer. The test plays the opponent's phone as
/// a raw client of the relay; the scenes the lobby and the match pass through are built from the
/// names the scripts look up.
/// </summary>
public class MultiplayerTests : GameTest
{
    /// <summary>
    /// Each test gets its own relay, and relay.Port is what both the game and the Opponent connect
    /// to.
    /// </summary>
    readonly PhotonServer relay = new PhotonServer(0);
    /// <summary>
    /// Sent after the '&amp;' of each GetReady message as the opponent's character code.
    /// </summary>
    const string Code = "1|0|0|0|0|0|0|2|2|0";
    /// <summary>
    /// Set by Connect and null until then, which is why Dispose uses ?. on it.
    /// </summary>
    Opponent opponent;

    public MultiplayerTests()
    {
        // The game's PhotonNetwork connects to this relay on loopback instead of a remote server.
        PhotonNetwork.serverAddress = "127.0.0.1:" + relay.Port;
        // Opening or loading one of these names runs the builder, which creates the objects the
        // game's scripts look up by name.
        EngineHost.Scenes["Multiplayer"] = Lobby;
        // A level select with a single button whose nextLevel is Level1; Layouts taps it.
        EngineHost.Scenes["LevelSelect"] = () => Make<LevelSelect>("Level1Button", true).nextLevel = Level.Level1;
        EngineHost.Scenes["Loading Screen"] = LoadingScreen;
        EngineHost.Scenes["Level1"] = Level1;
    }

    /// <summary>
    /// Both clients are closed before the relay they are connected to is disposed.
    /// </summary>
    public override void Dispose()
    {
        opponent?.Dispose();
        PhotonNetwork.Disconnect();
        relay.Dispose();
        base.Dispose();
    }

    [Fact]
    public void TheLobbyElectsTheHostWhoChoosesModeAndLayoutForEachMatchAndBothStartWhenReady()
    {
        Open("Multiplayer");
        Find<MultiplayerMGR>("MultiplayerManager").loadLobby(); // as LoginManager does once the accounts server answers
        UICamera.Click(GameObject.Find("PlayRandom"));
        // No one else joins, so after 5.1 s the lobby gives up and loads MainMenu.
        EngineHost.Run(5.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // The count is taken before the late opponent joins, so any message the game still
        // receives would show up as an increase.
        int before = PhotonNetwork.received;
        using (new Opponent(relay.Port)) Assert.False(SpinWait.SpinUntil(() => PhotonNetwork.received > before, 500)); // no one is left waiting in the room
        Connect();
        Assert.Equal("Waiting for host...", Text("Message"));
        // The reply is one below the opponent's own draw, so the game's number is higher and the
        // game becomes host.
        Tell("GetHost", int.Parse(opponent.Next("GetHost")) - 1);
        Assert.Equal("", Text("Message"));
        // Click returns true only because the host's mode buttons exist; a peer has none, as
        // TheHigherNumberHostsAndATieDrawsAgain checks.
        Assert.True(UICamera.Click(GameObject.Find("TimeAttack")));
        // TimeAttack carries SetMode mode 0, so the host sends "0" as GetMode.
        Assert.Equal("0", opponent.Next("GetMode"));
        EngineHost.Frame();
        Assert.Equal(50, Layouts());
        // The loading screen is not loaded until the peer confirms the layout.
        Assert.Null(GameObject.Find("LevelSprite"));
        // The peer's confirmation is what brings the host to the loading screen, whose header and
        // mode label are checked next.
        Tell("InfoRecieved", "Success");
        Assert.Equal("Pregame_levelheader_callup", Find<UISprite>("LevelHeader").spriteName);
        Assert.Equal("Time Challenge", Text("ModeLabel"));
        UICamera.Click(GameObject.Find("ReadyButton"));
        EngineHost.Frame();
        Assert.Equal("Game_button_sentready", Find<UISprite>("ReadySprite").spriteName);
        // Readying sends GetVoice before GetReady, and Next reads them in that order.
        Assert.Equal("on", opponent.Next("GetVoice"));
        string[] ready = opponent.Next("GetReady").Split('&');
        Assert.Equal(NewPlayerControl.CharacterCode(), ready[1]);
        // The reply reuses the first field the host sent and puts the opponent's character code in
        // place of the host's.
        Tell("GetReady", ready[0] + "&" + Code);
        EngineHost.Run(0.5f);
        Assert.NotNull(GameObject.Find("Puck"));
        Assert.Equal(Level.Level1, ScoreManager.lastLevel);

        Tell("GetOver", "");
        // The host taps next only after the peer's GetNextLVL has arrived, so the mode buttons are
        // back and the second match's layout can be checked.
        Tell("GetNextLVL", ""); // the peer is back in the lobby first
        UICamera.Click(GameObject.Find("NextLevelPressed"));
        EngineHost.Run(0.5f);
        Assert.True(UICamera.Click(GameObject.Find("TimeAttack")));
        EngineHost.Frame();
        // A second match sends a full 50-round layout again.
        Assert.Equal(50, Layouts());
    }

    /// <summary>A tap on Level 1 in the host's level select; the count of rounds in the layout it sends.</summary>
    int Layouts()
    {
        // Level1Button exists only in the LevelSelect builder, which the host reaches after
        // choosing a mode.
        UICamera.Click(GameObject.Find("Level1Button"));
        EngineHost.Run(0.2f);
        // The host's layout starts with "1&" and then the rounds, each ending in '|'.
        string[] layout = opponent.Next("GetLevel").Split('&');
        Assert.Equal("1", layout[0]);
        // Because of the trailing '|', "a|b|" splits into 3 parts, and subtracting one gives 2
        // rounds.
        return layout[1].Split('|').Length - 1;
    }

    [Fact]
    public void ATimeChallengeTradesScoresEndsWithTheResultAndTheNextMatchStartsClean()
    {
        Match(0);
        Shoot();
        Assert.True(ScoreManager.score > 0);
        // Each goal sends the game's new total to the peer as GetScore.
        Assert.Equal(ScoreManager.score.ToString(), opponent.Next("GetScore"));
        EngineHost.Run(25);
        Tell("GetScore", 120);
        // The opponent's score is shown in the Highscore label of the multiplayer panel.
        Assert.Equal("120", Text("Highscore"));
        // GetCelly with no data makes this phone's player model celebrate.
        Tell("GetCelly");
        Assert.True(Find<NewPlayerControl>("Player").model.animation.IsPlaying("celly"));
        // The time challenge runs out on its own, within 40 more seconds.
        Assert.True(EngineHost.RunUntil(() => NetworkGameOverManager.show, 40));
        EngineHost.Frame();
        // The game sends its shots made, 1 for the single goal, and the opponent answers with its
        // own count.
        Assert.Equal("1", opponent.Next("SetShots"));
        Tell("SetShots", 4);
        EngineHost.Run(2.1f);
        Assert.Equal("You win!", Text("netHeader"));
        Assert.Equal("You've earned 5 Coins!", Text("netGongCoins"));
        Assert.Contains("buzz", EngineHost.Sounds);
        UICamera.Click(GameObject.Find("NextLevelPressed"));
        // The game sends GetNextLVL with no data, which Read returns as "".
        Assert.Equal("", opponent.Next("GetNextLVL"));
        EngineHost.Run(0.5f);
        // The lobby's records label counts the time challenge win just recorded.
        Assert.Equal("Time Challenge: 1 net wins \nClassic: 0 net wins", Text("Records"));
        Assert.Equal("Waiting for host...", Text("Message"));

        Tell("GetNextLVL", "");
        // The buzz from the first match is cleared so the second match's check sees only its own
        // sounds.
        EngineHost.Sounds.Clear();
        // A layout with two goals and two winds; the empty third part means no obstacles.
        Begin(0, "1&-97,0,-50|-99,0,-45|&0.05|-0.08|&");
        Assert.Equal(new[] { new Vector3(-97, 0, -50), new Vector3(-99, 0, -45) }, Find<NetworkInfo>("NetworkInfo").goalPosns.Cast<Vector3>());
        // No shot is taken, so the match ends only when the clock reaches zero.
        Assert.True(EngineHost.RunUntil(() => NetworkGameOverManager.show, 70));
        Assert.Equal(0, Find<TimeManager>("TimeManager").timeRemaining);
        Assert.DoesNotContain("buzz", EngineHost.Sounds);
        Tell("GetScore", 300);
        // Shots made is "0" again, so the count from the first match did not carry over.
        Assert.Equal("0", opponent.Next("SetShots"));
        Tell("SetShots", 2);
        EngineHost.Run(2.1f);
        Assert.Equal("You lose!", Text("netHeader"));
        Assert.Equal("", Text("netGongCoins"));
        // The first match's win paid 5 credits and the loss paid none, and each mode record key
        // holds one result.
        Assert.Equal(new[] { 5, 1, 1 }, new[] { "credit", "multi_tc_wins", "multi_tc_losses" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Empty(EtceteraAndroid.alerts);
    }

    [Fact]
    public void TheHigherNumberHostsAndATieDrawsAgain()
    {
        Connect();
        string mine = opponent.Next("GetHost");
        // Sending back the game's own number makes a tie, and the game draws a new number.
        Tell("GetHost", mine);
        string again = opponent.Next("GetHost");
        Assert.NotEqual(mine, again);
        // The opponent's number is now higher, so the game becomes the peer and gets no mode
        // buttons.
        Tell("GetHost", int.Parse(again) + 1);
        Assert.False(Find<NetworkInfo>("NetworkInfo").host);
        Assert.Equal("Waiting for host...", Text("Message"));
        Assert.Null(GameObject.Find("TimeAttack"));
    }

    [Fact]
    public void ThePeerTakesTheHostsModeAndLayoutAndStartsOnlyWhileBothAreReady()
    {
        Connect();
        // A draw far above the game's makes the opponent host.
        Tell("GetHost", 1000000);
        Tell("GetMode", 1);
        Assert.Equal("Classic", Text("ModeLabel"));
        // The layout has goals, then winds, then obstacle groups, each group ending in '#' and
        // each position ending in '|'.
        Tell("GetLevel", "1&-97.5,0.19,-55.25|-99,0.19,-40|&0|-0.08|&-97,0.19,-56|-300,0.19,-300|#-98,0.19,-41|-300,0.19,-300|#");
        // The peer confirms a parsed layout with InfoRecieved "Success", which is the message the
        // host waits for.
        Assert.Equal("Success", opponent.Next("InfoRecieved"));
        var info = Find<NetworkInfo>("NetworkInfo");
        Assert.Equal(new[] { new Vector3(-97.5f, 0.19f, -55.25f), new Vector3(-99, 0.19f, -40) }, info.goalPosns.Cast<Vector3>());
        Assert.Equal(new[] { 0, -0.08f }, info.winds.Cast<float>());
        Assert.Equal(new[] { new[] { new Vector3(-97, 0.19f, -56), new Vector3(-300, 0.19f, -300) }, new[] { new Vector3(-98, 0.19f, -41), new Vector3(-300, 0.19f, -300) } },
            info.obstaclePosns.Cast<UnityScript.Lang.Array>().Select(group => group.Cast<Vector3>().ToArray()));
        Assert.Equal("Previewimg_multiplayer_1", Find<UISprite>("LevelSprite").spriteName);
        // The opponent is ready first, so the button shows start.
        Tell("GetReady", DateTime.UtcNow.ToString("s") + "&" + Code);
        Assert.Equal("Game_button_start", Find<UISprite>("ReadySprite").spriteName);
        EngineHost.Run(10);
        // After 10 s the opponent's ready has lapsed and the button falls back to ready.
        Assert.Equal("Game_button_ready", Find<UISprite>("ReadySprite").spriteName);
        UICamera.Click(GameObject.Find("ReadyButton"));
        opponent.Next("GetReady");
        EngineHost.Run(1);
        // The game is now ready too, but the opponent's earlier ready has lapsed, so the level
        // does not load.
        Assert.Equal("Loading Screen", Application.loadedLevelName);
        // A fresh GetReady from the opponent while the game is ready starts the level.
        Tell("GetReady", DateTime.UtcNow.ToString("s") + "&" + Code);
        EngineHost.Run(0.5f);
        Assert.NotNull(GameObject.Find("Puck"));
    }

    [Fact]
    public void AClassicTurnIsReplayedFromTheOpponentsShotAndThenPassesBack()
    {
        Match(1);
        var info = Find<NetworkInfo>("NetworkInfo");
        // In classic mode the opponent takes the first turn.
        Assert.Equal("Opponents Turn", Text("TurnLabel"));
        // The opponent's shot is replayed on this phone, and the goal in it plays the celly.
        Tell("getTurn", "0,8,20&1&1");
        Assert.True(EngineHost.RunUntil(() => Find<NewPlayerControl>("Player").model.animation.IsPlaying("celly"), 5));
        // The turn passes to this phone once the replay has finished.
        Assert.True(EngineHost.RunUntil(() => info.myTurn, 10));
        EngineHost.Frame();
        Assert.Equal("Your Turn", Text("TurnLabel"));
        Assert.Equal("G", Text("Highscore"));
        Shoot();
        // The third '&' field of the game's getTurn message is its shots made.
        Assert.Equal(ScoreManager.shotsMade + "", opponent.Next("getTurn").Split('&')[2]);
        EngineHost.Frame();
        Assert.Equal("Opponents Turn", Text("TurnLabel"));
    }

    [Theory]
    [InlineData(0, false, 300, "You lose!", "", "multi_tc_losses")]
    [InlineData(1, true, 0, "You win!", "You've earned 5 Coins!", "multi_classic_wins")]
    [InlineData(0, false, 0, "Tie game!", "", null)]
    public void TheResultComparesTheScoresAndRecordsItPerMode(int mode, bool forced, int theirs, string header, string coins, string record)
    {
        Match(mode);
        // Only the classic row forces a score, and that alone decides its result.
        if (forced)
        {
            UICamera.Click(GameObject.Find("ForceScore"));
            // ForceScore sends this fixed value to the peer as GetForce.
            Assert.Equal("5,5,5", opponent.Next("GetForce"));
        }
        // With theirs at 0 nothing is sent, so in the tie row both scores stay at 0.
        if (theirs > 0) Tell("GetScore", theirs);
        Tell("GetOver", "");
        // No shot was taken, so the game reports 0 shots made.
        Assert.Equal("0", opponent.Next("SetShots"));
        Tell("SetShots", 3);
        EngineHost.Run(2.1f);
        Assert.Equal(header, Text("netHeader"));
        Assert.Equal(coins, Text("netGongCoins"));
        // Only a win pays 5 credits.
        Assert.Equal(coins == "" ? 0 : 5, PlayerPrefs.GetInt("credit"));
        string[] records = { "multi_tc_wins", "multi_tc_losses", "multi_classic_wins", "multi_classic_losses" };
        // Only the row's record key is 1; a tie passes null and records nothing.
        Assert.Equal(records.Select(r => r == record ? 1 : 0), records.Select(r => PlayerPrefs.GetInt(r)));
    }

    [Fact]
    public void LeavingTellsTheOtherPhoneAtOnce()
    {
        Match(0);
        int before = PhotonNetwork.received;
        // Closing the socket makes the relay tell the game that the opponent left.
        opponent.Dispose();
        // Waits for that notice to reach the game.
        Arrive(before);
        EngineHost.Run(0.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // A dropped opponent mid-match shows exactly one "Network error." alert.
        Assert.Equal(new[] { "Alert", "Network error.", "Okay" }, EtceteraAndroid.alerts.Single());

        Connect();
        Tell("GetHost", 1000000);
        UICamera.Click(GameObject.Find("BackButton"));
        Assert.NotNull(opponent.Read("disconnected")); // told before the game runs another frame, not by the 45 s timeout
        EngineHost.Run(0.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Leaving with the back button adds no alert of its own.
        Assert.Single(EtceteraAndroid.alerts);
    }

    [Fact]
    public void FortyFiveSecondsWithoutAMessageTimeTheGameOut()
    {
        Connect();
        Tell("GetHost", 1000000);
        EngineHost.Run(40);
        // Any message resets the timeout, so the next 44 s stay under 45 s since the last one.
        Tell("GetNextLVL", "");
        EngineHost.Run(44);
        Assert.Empty(EtceteraAndroid.alerts);
        // 44 + 1.5 = 45.5 s without a message passes 45 s and ends the session.
        EngineHost.Run(1.5f);
        Assert.Equal(new[] { "Alert", "Connection timed out.", "Okay" }, EtceteraAndroid.alerts.Single());
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.False(Find<NetworkInfo>("NetworkInfo").connected);
    }

    /// <summary>The lobby connected to the relay, the opponent's phone joined to the same room.</summary>
    void Connect()
    {
        Open("Multiplayer");
        Find<MultiplayerMGR>("MultiplayerManager").loadLobby();
        UICamera.Click(GameObject.Find("PlayRandom"));
        // The count is taken before the opponent joins, so Arrive waits for the relay's notice of
        // the join.
        int before = PhotonNetwork.received;
        opponent = new Opponent(relay.Port);
        Arrive(before);
    }

    /// <summary>The lobby as the peer up to the level: the opponent hosts, picks the mode and sends a one-goal layout; both are ready.</summary>
    void Match(int mode)
    {
        Connect();
        Tell("GetHost", 1000000);
        // One goal 20 units straight ahead of the puck's start, with no winds or obstacles, so
        // Shoot scores.
        Begin(mode, "1&" + Scenes.PuckStart.x + ",0," + (Scenes.PuckStart.z + 20) + "|&&");
    }

    /// <summary>The host's choice of mode and layout, then both ready, up to the level's start.</summary>
    void Begin(int mode, string layout)
    {
        Tell("GetMode", mode);
        Tell("GetLevel", layout);
        UICamera.Click(GameObject.Find("ReadyButton"));
        Tell("GetReady", DateTime.UtcNow.ToString("s") + "&" + Code);
        EngineHost.Run(0.5f);
        Find<NetworkInfo>("NetworkInfo").time = DateTime.UtcNow; // the shared start, 5 s ahead on the phone's clock, has come
    }

    /// <summary>A message from the opponent's phone, delivered in a frame and shown in the next.</summary>
    void Tell(string receiver, object data = null)
    {
        int before = PhotonNetwork.received;
        opponent.Send(receiver, data);
        Arrive(before);
    }

    static void Arrive(int before)
    {
        // Any rise in PhotonNetwork.received satisfies the wait, and the test fails if none comes
        // within 5 s.
        Assert.True(SpinWait.SpinUntil(() => PhotonNetwork.received > before, 5000));
        EngineHost.Frame();
        EngineHost.Frame();
    }

    /// <summary>A straight swipe up the screen that lands the puck in the net ahead.</summary>
    static void Shoot()
    {
        // The swipe starts centred, a fifth of the way up the screen.
        var from = new Vector2(Screen.width / 2f, Screen.height * 0.2f);
        // A 505-pixel swipe straight up, lasting 0.15 s.
        EngineHost.Swipe(from, from + new Vector2(0, 505), 0.15f);
        // Waits for the shot to be hit, then for that shot to finish.
        EngineHost.RunUntil(() => Puck.hit, 2);
        EngineHost.RunUntil(() => !Puck.hit, 10);
    }

    /// <summary>
    /// Buttons get a BoxCollider along with T, and the new object's T component is returned.
    /// </summary>
    static T Make<T>(string name, bool button = false, GameObject parent = null) where T : Component =>
        (T)Scenes.Make(name, null, parent, button ? new[] { typeof(T), typeof(BoxCollider) } : new[] { typeof(T) }).GetComponent(typeof(T));

    static void Lobby()
    {
        var manager = Make<MultiplayerManager>("MultiplayerManager");
        // MultiplayerMGR shares the object named "MultiplayerManager", which is where the first
        // test finds it.
        manager.gameObject.AddComponent<MultiplayerMGR>();
        manager.message = Make<UILabel>("Message");
        manager.gongshowButton = Make<UIButton>("Gongshow", true);
        manager.timeAttackButton = Make<UIButton>("TimeAttack", true);
        // Gongshow picks mode 1 and TimeAttack mode 0, matching the GetMode values in the tests.
        manager.gongshowButton.gameObject.AddComponent<SetMode>().mode = 1;
        manager.timeAttackButton.gameObject.AddComponent<SetMode>().mode = 0;
        Make<PlayRandom>("PlayRandom", true);
        Make<DisconnectQuit>("BackButton", true);
        Make<UILabel>("Records").gameObject.AddComponent<RecordsSetter>();
    }

    static void LoadingScreen()
    {
        var loader = Make<LevelLoader>("LevelLoader");
        loader.levelLabel = Make<UILabel>("LevelLabel");
        loader.modeLabel = Make<UILabel>("ModeLabel");
        loader.levelHeader = Make<UISprite>("LevelHeader");
        loader.levelSprite = Make<UISprite>("LevelSprite");
        var ready = Make<NetworkNextLevel>("ReadyButton", true).gameObject;
        // The ready button's sprite and label are children of ReadyButton.
        loader.buttonSprite = Make<UISlicedSprite>("ReadySprite", false, ready);
        loader.buttonLabel = Make<UILabel>("ReadyLabel", false, ready);
    }

    /// <summary>
    /// Level 1 as a match has it: the HUD's labels on the multiplayer score panel, the forced-score
    /// button, the next-match button that also resets the session's state, and the flag's reset.
    /// </summary>
    static void Level1()
    {
        Scenes.Level1();
        var panel = GameObject.Find("MultiplayerScoreHolder").transform;
        // Every label under ScoreHolder is moved onto the multiplayer panel, so Text finds the
        // HUD's labels there.
        foreach (UILabel label in GameObject.Find("ScoreHolder").GetComponentsInChildren<UILabel>()) label.transform.parent = panel;
        Make<ForceScore>("ForceScore", true);
        Make<NextLevelPressed>("NextLevelPressed", true, GameObject.Find("NetworkGameOver")).gameObject.AddComponent<ResetClick>();
        Make<NetReset>("NetReset");
    }

    /// <summary>The opponent's phone: a raw client of the relay, in the room the game's PlayRandom joins.</summary>
    sealed class Opponent : IDisposable
    {
        readonly TcpClient tcp = new TcpClient();
        readonly StreamReader reader;
        readonly StreamWriter writer;

        public Opponent(int port)
        {
            tcp.Connect("127.0.0.1", port);
            // A read that waits more than 5 s fails instead of hanging the test.
            tcp.ReceiveTimeout = 5000;
            reader = new StreamReader(tcp.GetStream());
            // AutoFlush sends each line at once, and "\n" ends each line the relay reads.
            writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true, NewLine = "\n" };
            // The first line this client sends the relay.
            writer.WriteLine("join Text");
        }

        /// <summary>
        /// A message goes out as "msg &lt;receiver&gt;" with " &lt;data&gt;" appended when data is
        /// not null; "" gives a trailing space.
        /// </summary>
        public void Send(string receiver, object data) => writer.WriteLine("msg " + receiver + (data == null ? "" : " " + data));

        /// <summary>The data of the next message to the named receiver; the relay's notices and other messages are passed over.</summary>
        public string Next(string receiver) => Read("msg " + receiver);

        /// <summary>What follows the head in the next line that starts with it, such as the relay's "disconnected" notice.</summary>
        public string Read(string prefix)
        {
            string line;
            // Lines are skipped until one equals the prefix or starts with the prefix and a space,
            // so "msg GetReady" does not match "msg GetReadyX".
            do line = reader.ReadLine(); while (line != prefix && !line.StartsWith(prefix + " "));
            // "msg GetNextLVL " yields "", "msg GetMode 0" yields "0", and a line exactly equal to
            // the prefix yields null.
            return line.Length > prefix.Length ? line.Substring(prefix.Length + 1) : null;
        }

        public void Dispose() => tcp.Close();
    }
}
