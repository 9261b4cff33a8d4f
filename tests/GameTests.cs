// The game's jobs, played in the scenes that example/ builds. The engine's state is static:
// the tests stay in one class, which xunit runs one test at a time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    static void Load(string scene)
    {
        Program.Register();
        // quit is static, so a GameExit from an earlier test would otherwise still read true.
        Program.quit = false;
        // LoadScene removes only objects that are not kept, so without this an object kept by
        // DontDestroyOnLoad in an earlier test would carry over.
        Engine.objects.Clear();
        SceneManager.LoadScene(scene);
    }

    static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Command(command);
        }
    }

    /// <summary>
    /// Find sees only active objects, so a hidden or missing one gives null and the test fails with
    /// a NullReferenceException rather than an assertion.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// The asserts read source 0 of the first MusicPlay object as the menu theme and source 1 as
    /// the game theme.
    /// </summary>
    static AudioSource[] Themes() => GameObject.FindGameObjectWithTag("MusicPlay").GetComponents<AudioSource>();

    [Fact]
    public void MainMenuShowsOptionsTurnsBackExitsAndStarts()
    {
        Load("MainMenu");
        Run("MainMenu GameOptions");
        Assert.Null(GameObject.Find("MainMenuCanvas"));
        Assert.NotNull(GameObject.Find("Options"));
        Run("MainMenu BackToMenu", "MainMenu GameExit");
        Assert.NotNull(GameObject.Find("MainMenuCanvas"));
        Assert.Null(GameObject.Find("Options"));
        Assert.True(Program.quit);
        Run("MainMenu GameStart");
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void MenuThemeInTheMenuGameThemeInTheGameAndAfterRestart()
    {
        Load("MainMenu");
        Run("wait 1");
        Assert.Equal([true, false], Themes().Select(theme => theme.isPlaying));
        Run("MainMenu GameStart", "wait 1");
        Assert.Equal([false, true], Themes().Select(theme => theme.isPlaying));
        Run("GameLogic Restart", "wait 1");
        Assert.Equal([false, true], Themes().Select(theme => theme.isPlaying));
    }

    [Fact]
    public void VolumesShowInOptionsAndReachMusicAndSounds()
    {
        Load("MainMenu");
        Run("MainMenu GameOptions", "MusicPlayer UpdateMusicVolume 0.3", "MusicPlayer UpdateSFXVolume 0.8");
        Assert.Equal("30", Get<Text>("MusicText").text);
        Assert.Equal("80", Get<Text>("SFXText").text);
        Run("MainMenu GameStart", "wait 1");
        Assert.All(Themes(), theme => Assert.Equal(0.3f, theme.volume));
        Assert.All(new[] { "GameLogic", "Player", "CoinCollector" }, name => Assert.Equal(0.8f, Get<AudioSource>(name).volume));
    }

    [Fact]
    public void JumpOnlyFromTheFloorIsHalvedOnReleaseAndLands()
    {
        Load("Game");
        var body = Get<Rigidbody2D>("Player");
        // After one frame Player stands on the floor: Physics pulls it about 0.01 below y 0, snaps
        // it back and zeroes its speed, and the feet box at y -0.5 overlaps the floor, since 0.5 <
        // (0.2 + 1) / 2.
        Run("wait 1", "press space");
        // Physics runs before Update within a frame, so a speed of 24 set during the press frame
        // is read back before any gravity is applied.
        Assert.Equal(24, body.velocity.y);
        Assert.True(Get<AudioSource>("Player").isPlaying);
        Run("wait 10", "press space");
        var rising = body.velocity.y;
        // Eleven gravity steps of 9.81 × 3.6 / 60 ≈ 0.59 since the jump leave about 24 - 6.5 =
        // 17.5, so a second press in the air must not jump again.
        Assert.InRange(rising, 10, 20);
        Run("release space");
        // The release frame's Physics takes another 0.59 before any Update, so the halved speed
        // can lie up to 1 below half of rising.
        Assert.InRange(body.velocity.y, rising / 2 - 1, rising / 2);
        Run("wait 120", "press w");
        Assert.Equal(24, body.velocity.y);
    }

    [Fact]
    public void ScoreGrowsEachSecondAndACoinAddsFive()
    {
        Load("Game");
        // The coin copy starts 2 to the right of Player; 130 frames are a little over two seconds,
        // so the expected 7 is 2 for time plus 5 for the coin.
        var coin = Object.Instantiate(Get<GameLogicScript>("GameLogic").coinMoveScript.gameObject, new Vector2(-4, 0), default);
        Run("wait 130");
        Assert.Equal("7", Get<Text>("Points").text);
        Assert.DoesNotContain(coin, Engine.objects);
        Assert.True(Get<AudioSource>("CoinCollector").isPlaying);
    }

    [Fact]
    public void EachSecondAPieceAtTheSpawnerSometimesWithACoinGoneAtMinus20()
    {
        Load("Game");
        Get<Rigidbody2D>("Player").gravityScale = 0;
        var kinds = new HashSet<string>();
        int coins = 0;
        for (int second = 0; second < 45; second++)
        {
            Run("wait 61");
            var piece = Engine.objects.Single(o => o.CompareTag("Floor") && o.transform.position.x > 6);
            var at = piece.transform.position;
            kinds.Add(piece.name);
            // At speed 6 a piece moves 0.1 a frame, so a piece from the spawner at x 12 is caught
            // within two frames of appearing.
            Assert.InRange(at.x, 11.8f, 12);
            Assert.InRange(at.y, -4, 3);
            foreach (var coin in Engine.objects.Where(o => o.CompareTag("Coin") && o.transform.position.x > 6))
            {
                Assert.Equal(at.y + 1.2f, coin.transform.position.y);
                coins++;
            }
        }
        Assert.Equal(3, kinds.Count);
        Assert.InRange(coins, 1, 20);
        Assert.InRange(Engine.objects.Count(o => o.CompareTag("Floor")), 4, 7);
    }

    [Fact]
    public void SpeedIsSixBelowFiftyThenGrowsOnePercentEachSecondUpToAbout75()
    {
        Load("Game");
        Get<Rigidbody2D>("Player").gravityScale = 0;
        GameObject.Find("Player").transform.position = new Vector2(-6, 20);
        var logic = Get<GameLogicScript>("GameLogic");
        logic.coinCollector.coinScore = 40;
        Run("wait 600");
        Assert.Equal(6, logic.Ground1MoveScript.moveSpeed);
        logic.coinCollector.coinScore = 41;
        Run("wait 610");
        // The expected 6.6 is 6 raised by ten percent of itself without compounding; 6 × 1.01^10 ≈
        // 6.628 would fail, since the 3 compares three decimal places.
        Assert.Equal(6 * 1.1f, logic.Ground2MoveScript.moveSpeed, 3);
        Assert.Equal(logic.coinMoveScript.moveSpeed, Engine.objects.Last(o => o.CompareTag("Floor")).GetComponent<LevelMovement>().moveSpeed);
        Run("wait 6100");
        // The 6100 frames are about 100 seconds, and the test expects growth to stop between 1.75
        // and 1.76 times the base speed.
        Assert.InRange(logic.Ground3MoveScript.moveSpeed, 6 * 1.75f, 6 * 1.76f);
    }

    [Fact]
    public void FallingEndsTheRunAndRestartBeginsANewOne()
    {
        Load("MainMenu");
        Run("MainMenu GameStart", "wait 130");
        // At y -4, below the floor's bottom at -1.5, Player has nothing under it and keeps
        // falling.
        GameObject.Find("Player").transform.position = new Vector2(-6, -4);
        Run("wait 30");
        Assert.True(Get<AudioSource>("GameLogic").isPlaying);
        // The 130 frames before the fall are a little over two seconds of score, so 2 is expected.
        Assert.Equal("Your Score is: 2", Get<Text>("GameOverScreen").text);
        Assert.All(new[] { "GroundSpawner", "Points" }, name => Assert.Null(GameObject.Find(name)));
        Assert.False(Themes()[1].isPlaying);
        Run("GameLogic Restart", "wait 1", "GameLogic Exit");
        Assert.Equal("0", Get<Text>("Points").text);
        Assert.True(Program.quit);
    }

    [Fact]
    public void GameOverPanelShowsGameControlsBestScore()
    {
        Load("Game");
        Run("GameControl GameOverScreen");
        Assert.Equal("Your Best Score is: 0", Get<Text>("GameOverPanel").text);
    }
}
