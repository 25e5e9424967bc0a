using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Accounts and leaderboards in the leaderboard scene, built from the names the scripts look up,
/// against the leaderboard server stand-in on a free port of 127.0.0.1.
/// </summary>
public class AccountsTests : GameTest
{
    /// <summary>
    /// Field initializers run before the constructor body, so the server already exists when its
    /// Url is read for baseURL.
    /// </summary>
    readonly LeaderboardServer server = LeaderboardServer.OnFreePort();
    GameObject login, register, main, logout, scores, back, loginButton, switchButton, resetButton, submitButton;
    GameObject[] boards;

    public AccountsTests() => LoginManager.baseURL = server.Url;

    public override void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    /// <summary>The login, register and main panels, the logout and back buttons and the scores panel.</summary>
    void Build()
    {
        login = Scenes.Make("LoginPanel");
        register = Scenes.Make("RegisterPanel");
        main = Scenes.Make("MainPanel");
        // Fields are made in the order Fill later types into them, since Fill matches values to
        // child labels by position.
        foreach (string field in new[] { "Username", "Password" }) Labelled(field, null, login);
        foreach (string field in new[] { "Username", "Email", "Password", "ConfirmPassword" }) Labelled(field, null, register);
        loginButton = Scenes.Make("Login", null, login, typeof(sendLogin));
        switchButton = Scenes.Make("Register", null, login, typeof(SwitchRegister));
        resetButton = Scenes.Make("Forgot", null, login, typeof(ResetPass));
        submitButton = Scenes.Make("Submit", null, register, typeof(sendRegister));
        logout = Labelled("Logout", null, null, typeof(LogoutButton));
        // The manager gets the four panels by reference rather than looking them up.
        var lgm = Scenes.Make("LoginManager", null, null, typeof(LoginManager)).GetComponent<LoginManager>();
        (lgm.loginPanel, lgm.registerPanel, lgm.mainPanel, lgm.logoutButton) = (login, register, main, logout);

        scores = Scenes.Make("ScoresPanel");
        Scenes.Make("TitleSprite", null, scores, typeof(UISprite));
        Scenes.Make("RankLabel", null, scores, typeof(UILabel));
        var list = Scenes.Make("List", null, scores, typeof(UIDraggablePanel));
        Scenes.Make("NamesLabel", null, list, typeof(UILabel));
        Scenes.Make("ScoresLabel", null, list, typeof(UILabel));
        Scenes.Make("LeaderboardManager", null, null, typeof(LeaderboardManager)).GetComponent<LeaderboardManager>().scoresPanel = scores;
        // Top to bottom in the order the fetched ranks are put on the buttons; the lowest gets the player count.
        string[] levels = { "callup", "grinder", "dangler", "beauty", "allstar", "mpclassic", "mptime" };
        boards = levels.Select((level, i) =>
        {
            var board = Labelled(level, "Button", main, typeof(SlideSelectLeaderboards));
            board.GetComponent<SlideSelectLeaderboards>().level = level;
            board.transform.localPosition = new Vector3(0, 300 - 100 * i, 0);
            return board;
        }).ToArray();
        back = Labelled("Back", "Button", null, typeof(LeaderboardBack));
        back.transform.localPosition = new Vector3(0, -400, 0);
        // One frame sends Start to every behaviour made above; until it runs, no script has
        // started.
        EngineHost.Frame();
    }

    /// <summary>An object with a child UILabel: an input field or a button.</summary>
    static GameObject Labelled(string name, string tag, GameObject parent, params Type[] components)
    {
        var go = Scenes.Make(name, tag, parent, components);
        Scenes.Make("Label", null, go, typeof(UILabel));
        return go;
    }

    /// <summary>Types into a panel's fields in order; the rest are left empty.</summary>
    static void Fill(GameObject panel, params string[] values)
    {
        var labels = panel.GetComponentsInChildren<UILabel>();
        // Labels past the given values are emptied, so Fill(login) clears both fields and
        // Fill(login, "ann") leaves the password empty.
        for (int i = 0; i < labels.Length; i++) labels[i].text = i < values.Length ? values[i] : "";
    }

    /// <summary>Runs frames until the condition holds, for up to 10 s of wall time, as network answers take.</summary>
    static void RunUntil(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        // maxSeconds is float.MaxValue, so only the 10 s wall clock can end the loop when the
        // answer never comes. The assert below then fails, because the clock check is not part of
        // condition.
        EngineHost.RunUntil(() => condition() || clock.ElapsedMilliseconds > 10000, float.MaxValue);
        Assert.True(condition());
    }

    /// <summary>Taps the button and runs frames until an alert is shown; its title and message.</summary>
    static string Alert(GameObject button)
    {
        // The count is taken before the tap, so only an alert added after it ends the wait; an
        // earlier test step's alert cannot satisfy it.
        int shown = EtceteraAndroid.alerts.Count;
        Assert.True(UICamera.Click(button));
        RunUntil(() => EtceteraAndroid.alerts.Count > shown);
        // The newest alert's first entry is the title and the second the message, joined as
        // "title: message".
        return EtceteraAndroid.alerts[^1][0] + ": " + EtceteraAndroid.alerts[^1][1];
    }

    /// <summary>A form posted to the server directly, as another player's device would.</summary>
    static string Post(string page, params object[] fields)
    {
        var form = new WWWForm();
        // Fields alternate name and value; each value is turned into text, so an int score and a
        // string post alike.
        for (int i = 0; i < fields.Length; i += 2) form.AddField((string)fields[i], fields[i + 1].ToString());
        var w = new WWW(LoginManager.baseURL + page, form);
        RunUntil(() => w.isDone);
        return w.text;
    }

    /// <summary>
    /// The default page registers ann. With another page, the same three fields are sent to that
    /// page instead.
    /// </summary>
    static string Ann(string page = "create-user.php") => Post(page, "username", "ann", "password", "secret1", "email", "ann@example.com");

    [Fact]
    public void AFreshInstallRegistersLogsOutResetsThePasswordAndLogsIn()
    {
        Build();
        // On a fresh install with no stored user_id, only the login panel shows.
        Assert.True(login.active && !register.active && !main.active && !logout.active);
        UICamera.Click(switchButton);
        Assert.True(register.active && !login.active);
        Fill(register, "ann", "ann@example.com", "secret1", "secret1");
        UICamera.Click(submitButton);
        RunUntil(() => Find<LeaderboardManager>("LeaderboardManager").doneLoading);
        Assert.Equal(1, PlayerPrefs.GetInt("user_id"));
        Assert.True(main.active && !register.active && logout.active);
        Assert.Equal("ann", logout.GetComponentInChildren<UILabel>().text);

        // Logging out stores -1 as the user_id and hides the main panel, the logout button and the
        // scores panel.
        UICamera.Click(logout);
        Assert.Equal(-1, PlayerPrefs.GetInt("user_id"));
        Assert.True(login.active && !main.active && !logout.active && !scores.active);
        Fill(login, "ann");
        Assert.Equal("Email Sent: Please check your email to reset your password.", Alert(resetButton));
        Fill(login, "ann", "secret1");
        UICamera.Click(loginButton);
        RunUntil(() => PlayerPrefs.GetInt("user_id") == 1);
        Assert.True(main.active && logout.active && !login.active);
    }

    [Fact]
    public void TheFormsAlertOnEmptyFieldsUnequalOrShortPasswordsAndNoNetwork()
    {
        Build();
        Fill(login, "ann");
        Assert.Equal("Error: Please complete all fields.", Alert(loginButton));
        Fill(login);
        Assert.Equal("Error: Please enter a username.", Alert(resetButton));
        UICamera.Click(switchButton);
        Fill(register, "ann", "ann@example.com", "secret1");
        Assert.Equal("Error: Please complete all fields.", Alert(submitButton));
        Fill(register, "ann", "ann@example.com", "secret1", "secret2");
        Assert.Equal("Error: Passwords do not match", Alert(submitButton));
        Fill(register, "ann", "ann@example.com", "short", "short");
        Assert.Equal("Error: Password must be at least 6 characters long.", Alert(submitButton));
        // A login request for ann, made before any account exists, gets "-1" from the server.
        Assert.Equal("-1", Ann("login.php"));
        Fill(register, "ann", "ann@example.com", "secret1", "secret1");
        // With the server gone but reachability still set to reachable, the failed request itself
        // must raise the connection alert.
        server.Dispose();
        Assert.Equal("Connection Required: Connect to network to use the leaderboards.", Alert(submitButton));
        Assert.True(register.active && !main.active);

        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Equal("Connection Required: Connect to network to use the leaderboards.", Alert(submitButton));
        // LoadLevel is queued and takes effect only at the end of a frame, so one frame is needed
        // before loadedLevelName reads MainMenu.
        EngineHost.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheServerRefusesWrongPasswordsTakenNamesUsedOrInvalidEmailsAndUnknownResets()
    {
        // ann is created as user 1 before the scene exists. Storing -1 then makes the scene start
        // logged out, as it does after a logout.
        Assert.Equal("1", Ann());
        PlayerPrefs.SetInt("user_id", -1);
        Build();
        Fill(login, "ann", "secret2");
        Assert.Equal("Error: Username or password is incorrect.", Alert(loginButton));
        Assert.True(login.active && !main.active);
        Fill(login, "bob");
        Assert.Equal("Error: No user exists with that username.", Alert(resetButton));
        UICamera.Click(switchButton);
        Fill(register, "ann", "bob@example.com", "secret1", "secret1");
        Assert.Equal("Error: Username is taken.", Alert(submitButton));
        Fill(register, "bob", "ann@example.com", "secret1", "secret1");
        Assert.Equal("Email in Use: Email is in use. Please use reset password.", Alert(submitButton));
        // The address has no @, so the server answers that the email is invalid rather than that
        // it is taken.
        Fill(register, "bob", "bob.example.com", "secret1", "secret1");
        Assert.Equal("Email Invalid: Email is Invalid.", Alert(submitButton));
        Assert.True(register.active && !main.active);
        Assert.Equal(-1, PlayerPrefs.GetInt("user_id"));
    }

    [Fact]
    public void HighScoresArePostedAndALevelsBoardShowsItsRankAndTableThenBack()
    {
        Ann();
        Post("post-score.php", "user_id", 1, "callup", 5000, "grinder", 1000, "dangler", 0, "beauty", 0, "allstar", 0, "mptime", 0, "mpclassic", 4);
        Assert.Equal("2", Post("create-user.php", "username", "bob", "password", "secret1", "email", "bob@example.com"));
        // Storing user_id 2 makes bob the player the boards rank. The stored highscores and
        // multiplayer wins and losses are his scores for the fetch.
        PlayerPrefs.SetInt("user_id", 2);
        PlayerPrefs.SetInt("HighscoreLevel1", 3000);
        PlayerPrefs.SetInt("HighscoreLevel2", 4000);
        PlayerPrefs.SetInt("multi_tc_wins", 3);
        PlayerPrefs.SetInt("multi_tc_losses", 1);
        PlayerPrefs.SetInt("multi_classic_losses", 1);
        Build();
        var labels = boards.Append(back).Select(b => b.GetComponentInChildren<UILabel>()).ToArray();
        // The back button's label receives the player count, here 2, so its text changing marks
        // the fetch as done.
        RunUntil(() => labels[7].text == "2");
        // In the order callup, grinder, dangler, beauty, allstar, mpclassic and mptime, then back:
        // bob ranks 2 on callup, where his 3000 is below ann's 5000, and 1 on grinder, where his
        // 4000 is above her 1000.
        Assert.Equal("2 1 1 1 1 2 1 2", string.Join(" ", labels.Select(l => l.text)));

        // Index 5 is mpclassic, which selects the multiplayer classic title and table.
        UICamera.Click(boards[5]);
        Assert.True(scores.active && !main.active);
        Assert.Equal("title_multiplayer_classic", Find<UISprite>("TitleSprite").spriteName);
        Assert.Equal("Your Rank: 2/2", Text("RankLabel"));
        Assert.Equal("1. ann\n2. bob\n", Text("NamesLabel"));
        Assert.Equal("4\n-1\n", Text("ScoresLabel"));
        // The first tap on back returns from the scores panel to the main panel. The second queues
        // the MainMenu load, which the next frame applies.
        UICamera.Click(back);
        Assert.True(main.active && !scores.active);
        UICamera.Click(back);
        EngineHost.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
