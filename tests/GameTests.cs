/*
 * Drives the menu and level scenes through the same typed lines a player would use, then checks
 * positions, counts, UI texts and printed sounds against the timings the game's scripts keep. Each
 * line given to Program.Play runs frames of 1/60 s of scaled time, so frame counts read as
 * seconds: 30 frames are 0.5 s and 60 are 1 s. The helpers read the engine's shared static state
 * directly. Spawn reaches into SpawnManager's private prefabs, so that objects can be placed
 * exactly where a collision or a bound is wanted. Load must come first in a test, because the
 * engine keeps its objects, time scale and quit flag from one test to the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads a scene that example/ builds and plays it with typed lines, as the program does.</summary>
public class GameTests
{
    /// <summary>
    /// Time.timeScale and Engine.quit are static and survive Engine.Load, so a test that paused or
    /// quit would otherwise leave the next one frozen or stopping at once.
    /// </summary>
    static void Load(int scene)
    {
        Program.Register();
        Time.timeScale = 1;
        Engine.quit = false;
        Engine.Load(scene);
    }

    /// <summary>
    /// Only live objects are found, so a hidden, destroyed or prefab object gives null.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Throws once the player is destroyed, since Find then gives null.
    /// </summary>
    static Vector3 Ship => Find("Player").transform.position;
    static string Lives => Find("Lives_Display").GetComponent<Image>().sprite.name;
    /// <summary>
    /// Matches exact names among live objects. Clones are renamed with "(Clone)" but their children
    /// keep their names, so "Laser" counts the Laser children of Triple_Shot clones and never the
    /// prefab's own, which are not live.
    /// </summary>
    static int Count(string name) => Engine.Scene.Count(o => o.name == name);
    /// <summary>
    /// Counts the enemy scripts under Enemy_Container. Enemies made here by Spawn have no parent,
    /// so they never add to this count.
    /// </summary>
    static int Enemies => Find("Enemy_Container").GetComponentsInChildren<enemy>().Length;
    /// <summary>
    /// Prefabs are not live, so only power-ups in play are counted.
    /// </summary>
    static int PowerUps => Engine.Scene.Count(o => o.GetComponent<Powerup>() != null);

    // Copies the scene's own prefab, which SpawnManager holds, to a given place.
    static GameObject Spawn(string field, float x, float y, int index = 0)
    {
        // The prefab fields are private to SpawnManager, hence the NonPublic lookup on the live
        // Spawn_Manager.
        object value = typeof(SpawnManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(Find("Spawn_Manager").GetComponent<SpawnManager>());
        // _EnemyPrefab holds one object. PowerUps holds an array in which index 0 is triple shot,
        // 1 is speed and 2 is shield, in the order the level scene built them.
        GameObject prefab = value as GameObject ?? ((GameObject[])value)[index];
        // The copy has no parent and its scripts have not started, so they start in the next frame
        // played.
        return UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }

    // An enemy that appears on the ship rams it in the next frame.
    static void Ram()
    {
        // Both circles have radius 0.5 and share a centre, so Triggers finds the overlap in the
        // frame that follows.
        Spawn("_EnemyPrefab", Ship.x, Ship.y);
        Program.Play("1");
    }

    /// <summary>
    /// Sounds are printed through Console, so a test hears them by capturing its output. Only what
    /// is written after this call is kept.
    /// </summary>
    static StringWriter Listen()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    [Fact]
    public void NewGameOpensTheLevel()
    {
        Time.timeScale = 1;
        Engine.quit = false;
        // Main reads these two lines, and then the end of input stops its loop.
        Console.SetIn(new StringReader("click New_Game\n1\n"));
        StringWriter output = Listen();
        Program.Main();
        // The scene asked for during the click's frame loads at the end of that frame, so the
        // screen printed afterwards already shows the level.
        Assert.Contains("Player (0.00, 0.00, 0.00)", output.ToString());
        Assert.Null(Find("New_Game"));
    }

    [Fact]
    public void ArrowsAndWasdFlyTheShipBetweenItsBoundsAndWrapIt()
    {
        Load(1);
        // 0.5 s of up does not lift the ship above y 0, its top bound.
        Program.Play("UpArrow 30");
        Assert.Equal(0f, Ship.y);
        Program.Play("S 120");
        // 2 s of down stops it at -3.5, the bottom bound.
        Assert.Equal(-3.5f, Ship.y);
        Program.Play("W 15");
        // 0.25 s of up from -3.5 gives -2.5, so the base speed is 4 units per second.
        Assert.Equal(-2.5f, Ship.y, 3);
        Program.Play("RightArrow 180");
        // 3 s to the right is 12 units, enough to pass the right edge and come back near the left
        // one.
        Assert.InRange(Ship.x, -11.3f, -10f);
        Program.Play("A 20");
        // A third of a second to the left, about 1.33 units, carries the ship past the left edge
        // to the right side.
        Assert.InRange(Ship.x, 10f, 11.3f);
    }

    [Fact]
    public void SpaceFiresOneLaserEvery0_3sThatFliesUpAndIsRemovedPast7()
    {
        Load(1);
        // 1 s to the right puts the ship at x 4, out of line with the asteroid at x 0, so its
        // shots hit nothing.
        Program.Play("RightArrow 60");
        StringWriter output = Listen();
        Program.Play("Space");
        // Keys are released between lines, so this line's first frame is a fresh press 11 frames
        // (about 0.18 s) after the first shot, and still no second laser comes.
        Program.Play("Space 10");
        Assert.Equal(1, Count("Laser(Clone)"));
        Assert.Contains("Sound: Laser_Shot", output.ToString());
        Program.Play("8");
        // This press comes 19 frames, about 0.32 s, after the first shot, which is past the 0.3 s
        // wait.
        Program.Play("Space");
        Assert.Equal(2, Count("Laser(Clone)"));
        // A further second carries both lasers past y 7, where they are removed.
        Program.Play("60");
        Assert.Equal(0, Count("Laser(Clone)"));
    }

    [Fact]
    public void LaserOnTheAsteroidLeavesAnExplosionAndRemovesIt()
    {
        Load(1);
        // The ship is at x 0, under the asteroid at (0, 4), so this shot hits it.
        Program.Play("Space");
        Program.Play("16");
        Assert.Equal(1, Count("Explosion(Clone)"));
        Assert.NotNull(Find("Asteroid"));
        Assert.Equal(0, Count("Laser(Clone)"));
        // The next shot passes the dying asteroid: one explosion, and the waves start once.
        Program.Play("2");
        Program.Play("Space");
        Program.Play("12");
        Assert.Null(Find("Asteroid"));
        Program.Play("130");
        Assert.Equal(1, Count("Explosion(Clone)"));
        Program.Play("10");
        Assert.Equal(0, Count("Explosion(Clone)"));
    }

    [Fact]
    public void WavesBegin3sAfterTheAsteroidAndStopWhenThePlayerDies()
    {
        Load(1);
        Program.Play("Space");
        Program.Play("D 160");
        Assert.Equal(0, Enemies + PowerUps);
        // 161 frames, about 2.7 s, after the shot nothing has spawned. 40 frames later, about 3.35
        // s, one enemy and one power-up are out.
        Program.Play("40");
        Assert.Equal(1, Enemies);
        Assert.Equal(1, PowerUps);
        Program.Play("300");
        Assert.Equal(2, Enemies);
        Ram();
        Ram();
        Ram();
        // Three rams end the game. 20 s later no enemy has joined the container and every power-up
        // has left play.
        Program.Play("1200");
        Assert.Equal(2, Enemies);
        Assert.Equal(0, PowerUps);
    }

    [Fact]
    public void EnemiesFallWrapToTheTopAndFireLasersThatCostALife()
    {
        Load(1);
        // This enemy's two lasers come out at x 0.5 and 1.1. Only the first is within reach of the
        // ship at x 0, since the two radii reach 0.15 + 0.5 = 0.65.
        GameObject enemy = Spawn("_EnemyPrefab", 0.8f, 5);
        // Placed far below the screen, this enemy wraps to the top within three frames.
        GameObject low = Spawn("_EnemyPrefab", -5, -5);
        Program.Play("3");
        Assert.InRange(low.transform.position.y, 6.8f, 7f);
        Program.Play("37");
        Assert.Equal("Lives_2", Lives);
        Assert.InRange(enemy.transform.position.y, 2f, 2.5f);
        // The falling enemy at x 0.8 is then 0.8 from the ship, inside their summed radius of 1,
        // so it rams the ship and dies.
        Program.Play("30");
        Assert.Equal("Lives_1", Lives);
        Assert.True(enemy.GetComponent<Animator>().parameters["OnEnemyDeath"]);
        Program.Play("160");
        Assert.True(enemy == null);
    }

    [Fact]
    public void AShotEnemyScores10PlaysItsSoundAndIsRemovedAfter2_6s()
    {
        Load(1);
        // Half a second to the right puts the ship at x 2, straight under the enemy spawned next.
        Program.Play("D 30");
        GameObject enemy = Spawn("_EnemyPrefab", 2, 4.5f);
        StringWriter output = Listen();
        Program.Play("Space");
        Program.Play("20");
        Assert.Equal("Score: 10", Find("Score_text").GetComponent<Text>().text);
        Assert.True(enemy.GetComponent<Animator>().parameters["OnEnemyDeath"]);
        Assert.Contains("Sound: Explosion_Sound", output.ToString());
        // A second shot through the dying enemy adds no score.
        Program.Play("Space");
        Program.Play("110");
        Assert.Equal("Score: 10", Find("Score_text").GetComponent<Text>().text);
        Assert.True(enemy != null);
        // 21 + 110 frames, about 2.18 s, after the hit the enemy is still there. 45 frames more,
        // about 2.93 s in all, and it is gone.
        Program.Play("45");
        Assert.True(enemy == null);
    }

    [Fact]
    public void PowerUpsFallAndTripleShotLasts6s()
    {
        Load(1);
        Program.Play("D 30");
        // The speed boost is placed far below the screen, while the triple shot lands on the ship
        // and is picked up in the next frames.
        GameObject low = Spawn("PowerUps", -5, -5, 1);
        Spawn("PowerUps", Ship.x, Ship.y, 0);
        StringWriter output = Listen();
        Program.Play("10");
        Assert.Contains("Sound: Power_Up_Sound", output.ToString());
        Assert.True(low != null);
        Program.Play("Space");
        Assert.Equal(3, Count("Laser"));
        Program.Play("3");
        Assert.True(low == null);
        // About 364 frames, just over 6 s, after the pickup, a press fires a single laser again.
        Program.Play("350");
        Program.Play("Space");
        Assert.Equal(0, Count("Laser"));
        Assert.Equal(1, Count("Laser(Clone)"));
    }

    [Fact]
    public void SpeedBoostsDoubleTheSpeedFor5sAndOverlappingOnesEndAtTheBase()
    {
        Load(1);
        Spawn("PowerUps", 0, 0, 1);
        Program.Play("1");
        Program.Play("D 30");
        // 0.5 s of D moves the ship 4 units: 8 units per second, double the base 4.
        Assert.Equal(4f, Ship.x, 3);
        Spawn("PowerUps", Ship.x, Ship.y, 1);
        Program.Play("420");
        Program.Play("D 30");
        // 7 s let both boosts run out. 0.5 s more then moves the ship 2 units at the base speed,
        // from x 4 to 6.
        Assert.Equal(6f, Ship.x, 3);
    }

    [Fact]
    public void TheShieldShowsAndTakesHitsFor6s()
    {
        Load(1);
        Spawn("PowerUps", 0, 0, 2);
        Program.Play("1");
        Assert.NotNull(Find("Shield"));
        Ram();
        Assert.Equal("Lives_3", Lives);
        // 6 s later the shield is gone, and a ram costs a life again.
        Program.Play("360");
        Assert.Null(Find("Shield"));
        Ram();
        Assert.Equal("Lives_2", Lives);
    }

    [Fact]
    public void EachLostLifeShowsAnEngineAndTheLastEndsTheGame()
    {
        Load(1);
        // One frame starts the scene's scripts before the first ram.
        Program.Play("1");
        Ram();
        // The dying enemy neither fires nor hurts the ship that leaves and meets it again.
        Assert.Equal(0, Count("Enemy_Laser(Clone)"));
        // A third of a second right and back makes the ship leave the dying enemy's circle and
        // meet it again.
        Program.Play("D 20");
        Program.Play("A 20");
        Assert.Equal("Lives_2", Lives);
        Assert.NotNull(Find("Left_Engine"));
        Assert.Null(Find("Right_Engine"));
        Ram();
        Assert.Equal("Lives_1", Lives);
        Assert.NotNull(Find("Right_Engine"));
        Ram();
        Assert.Equal("Lives_0", Lives);
        Assert.Null(Find("Player"));
    }

    [Fact]
    public void TheScreenShowsScoreLivesABlinkingGameOverAndTheRestartText()
    {
        Load(1);
        Program.Play("1");
        // Hidden objects are left off the screen, so the game-over and restart texts do not appear
        // between the lives display and the pause menu.
        Assert.Contains("Score_text (0.00, 0.00, 0.00) \"Score: 0\"\nLives_Display (0.00, 0.00, 0.00) Lives_3\nPause_menu", Program.Screen());
        Ram();
        Ram();
        Ram();
        Assert.Contains("Game_Over_text (0.00, 0.00, 0.00) \"GAME OVER\"\nRestart_text", Program.Screen());
        // 0.3 s later the game-over text is blank, and 0.3 s after that it shows again.
        Program.Play("18");
        Assert.Contains("Game_Over_text (0.00, 0.00, 0.00) \"\"\n", Program.Screen());
        Program.Play("18");
        Assert.Contains("\"GAME OVER\"", Program.Screen());
    }

    [Fact]
    public void RRestartsTheLevelOnlyAfterGameOver()
    {
        Load(1);
        Program.Play("D 30");
        // R before game over does nothing: the ship stays at x 2.
        Program.Play("R");
        Assert.Equal(2f, Ship.x, 3);
        Ram();
        Ram();
        Ram();
        Program.Play("R");
        // The reload happens at the end of the R frame, and this frame starts the new level's
        // scripts.
        Program.Play("1");
        Assert.Equal(0f, Ship.x);
        Assert.Equal("Lives_3", Lives);
        Assert.NotNull(Find("Asteroid"));
        // Restarting from the pause menu lets the new level run.
        Ram();
        Ram();
        Ram();
        Program.Play("Escape");
        Program.Play("R");
        // Escape pauses and R reloads. 15 frames moving 1 unit show that time runs at full speed
        // in the new level.
        Program.Play("D 15");
        Assert.Equal(1f, Ship.x, 3);
    }

    [Fact]
    public void EscapePausesTimeAndTheMenuResumesOrGoesBackAndQQuits()
    {
        Load(1);
        Program.Play("Space");
        Program.Play("20");
        Program.Play("Escape");
        Assert.NotNull(Find("Pause_Panel"));
        Assert.True(Find("Pause_menu").GetComponent<Animator>().parameters["IsPaused"]);
        // While paused, 10 s of D moves nothing and no wave spawns, since the stub scales both
        // deltaTime and its clock by Time.timeScale.
        Program.Play("D 600");
        Assert.Equal(0f, Ship.x);
        Assert.Equal(0, Enemies);
        // Click runs the button's action and then one frame.
        Program.Click("Resume");
        Assert.Null(Find("Pause_Panel"));
        Program.Play("D 15");
        Assert.Equal(1f, Ship.x, 3);
        // Together with the 21 frames before the pause, these frames pass 3 s of unpaused time,
        // when the first enemy comes.
        Program.Play("160");
        Assert.Equal(1, Enemies);
        Program.Play("Escape");
        Program.Click("Main_Menu");
        Assert.NotNull(Find("New_Game"));
        // Going back to the menu leaves time running at full speed.
        Assert.Equal(1f, Time.timeScale);
        Program.Click("New_Game");
        // Q sets Engine.quit through Application.Quit, which ends the host's loop.
        Program.Play("Q");
        Assert.True(Engine.quit);
    }
}
