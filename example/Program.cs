// The start: it does the engine host's part, building the two scenes in code as Unity's scene files would
// hold them, and playing them from typed lines of keys, printing the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A UI button of the scene, which calls its action when clicked.</summary>
public class Button : Component
{
    public Action onClick;
}

public static class Program
{
    public static void Main()
    {
        Register();
        Engine.Load(0);
        Console.Write(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Play(line);
            Console.Write(Screen());
        }
    }

    public static void Register()
    {
        Engine.scenes[0] = MainMenuScene;
        Engine.scenes[1] = LevelScene;
    }

    /// <summary>
    /// Plays a typed line: "click NAME", or the keys held and, last, how many frames to hold them
    /// (1 when left out). Keys are let go between lines, so each line presses them anew.
    /// </summary>
    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "click")
        {
            Click(words[1]);
            return;
        }
        int frames = 1;
        var keys = new List<KeyCode>();
        foreach (string word in words)
        {
            if (int.TryParse(word, out int count))
                frames = count;
            else if (Enum.TryParse(word, out KeyCode key))
                keys.Add(key);
            else
            {
                Console.WriteLine("No key is named " + word);
                return;
            }
        }
        Engine.Release();
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.Frame(keys);
    }

    /// <summary>Presses the button of that name if it is on screen, and runs one frame.</summary>
    public static void Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("No button " + name + " is shown");
            return;
        }
        button.onClick();
        Play("1");
    }

    /// <summary>The time, then each active object with its position, and its text, sprite or animator parameters.</summary>
    public static string Screen()
    {
        string screen = FormattableString.Invariant($"Time {Time.time:F2}\n");
        foreach (GameObject o in Engine.Scene)
        {
            screen += o.name + " " + o.transform.position;
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            Animator animator = o.GetComponent<Animator>();
            if (text != null)
                screen += " \"" + text.text + "\"";
            if (image != null)
                screen += " " + image.sprite?.name;
            if (animator != null)
                screen += string.Concat(animator.parameters.Select(p => " " + p.Key + "=" + p.Value));
            screen += "\n";
        }
        return screen;
    }

    static void MainMenuScene()
    {
        GameObject canvas = Make("Canvas");
        AddButton("New_Game", canvas, canvas.AddComponent<MainMenu>().LoadScene);
    }

    static void LevelScene()
    {
        GameObject laser = LaserShot(Engine.Prefab("Laser"), "Laser");
        GameObject tripleShot = Engine.Prefab("Triple_Shot");
        foreach (float x in new[] { -0.8f, 0f, 0.8f })
            LaserShot(Make("Laser", tripleShot, x, 1.05f), "Laser");
        // Below the enemy's collider and with the default tag, so that they shoot neither enemies nor the asteroid.
        GameObject enemyLaser = Engine.Prefab("Enemy_Laser");
        foreach (float x in new[] { -0.3f, 0.3f })
            LaserShot(Make("Laser", enemyLaser, x, -0.9f), "Untagged");
        GameObject explosion = Engine.Prefab("Explosion");
        explosion.AddComponent<Explosion>();
        GameObject enemyPrefab = Engine.Prefab("Enemy");
        enemyPrefab.tag = "Enemy";
        Add<enemy>(enemyPrefab, "_EnemyExplosionAudio", new AudioClip { name = "Explosion_Sound" }, "_LaserPrefab", enemyLaser);
        Collider(enemyPrefab, 0.5f);
        enemyPrefab.AddComponent<Animator>();
        enemyPrefab.AddComponent<AudioSource>();
        // In the order that Powerup's ids give: triple shot, speed, shield.
        GameObject[] powerUps = new[] { "Triple_Shot_Powerup", "Speed_Powerup", "Shield_Powerup" }.Select(Engine.Prefab).ToArray();
        for (int id = 0; id < powerUps.Length; id++)
        {
            Add<Powerup>(powerUps[id], "_powerupID", id, "_PowerUPSound", new AudioClip { name = "Power_Up_Sound" });
            Collider(powerUps[id], 0.4f);
        }

        GameObject player = Make("Player");
        player.tag = "Player";
        Add<MyPlayer>(player, "_LaserPrefab", laser, "_TripleShootPrefab", tripleShot,
            "_ShieldVisuals", Hidden(Make("Shield", player)), "_left_engine", Hidden(Make("Left_Engine", player, -0.6f, -0.5f)),
            "_right_engine", Hidden(Make("Right_Engine", player, 0.6f, -0.5f)), "_LaserAudio", new AudioClip { name = "Laser_Shot" });
        Collider(player, 0.5f);
        player.AddComponent<AudioSource>();

        GameObject asteroid = Make("Asteroid", null, 0, 4);
        Add<Asteroid>(asteroid, "_Explosion", explosion);
        Collider(asteroid, 0.6f);

        Add<SpawnManager>(Make("Spawn_Manager"), "_EnemyPrefab", enemyPrefab, "_enemycontainer", Make("Enemy_Container"), "PowerUps", powerUps);

        GameObject canvas = Make("Canvas");
        Text scoreText = Make("Score_text", canvas).AddComponent<Text>();
        scoreText.text = "Score: 0";
        Sprite[] livesDisplay = Enumerable.Range(0, 4).Select(lives => new Sprite { name = "Lives_" + lives }).ToArray();
        Image livesImage = Make("Lives_Display", canvas).AddComponent<Image>();
        livesImage.sprite = livesDisplay[3];
        Text gameOverText = Hidden(Make("Game_Over_text", canvas)).AddComponent<Text>();
        Text restartText = Hidden(Make("Restart_text", canvas)).AddComponent<Text>();
        restartText.text = "Press R to restart the level";
        GameObject pauseMenu = Make("Pause_menu", canvas);
        pauseMenu.AddComponent<Animator>();
        GameObject pausePanel = Hidden(Make("Pause_Panel", pauseMenu));
        Add<UImanager>(canvas, "Score_text", scoreText, "_livesimg", livesImage, "_livesDisplay", livesDisplay,
            "_GameIsOver", gameOverText, "_RestartLevel", restartText);

        GameManager gameManager = Add<GameManager>(Make("Game_Manager"), "_PausePanel", pausePanel);
        AddButton("Resume", pausePanel, gameManager.ResumeGame);
        AddButton("Main_Menu", pausePanel, gameManager.BackToMainmenu);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y, 0) + (parent?.transform.position ?? default);
        return o;
    }

    static GameObject Hidden(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    // Adds a component and sets its serialized fields, given as name and value pairs, as Unity's loader does.
    static T Add<T>(GameObject o, params object[] fields) where T : Component, new()
    {
        T component = o.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    static void Collider(GameObject o, float radius) => o.AddComponent<Collider2D>().radius = radius;

    static GameObject LaserShot(GameObject o, string tag)
    {
        o.tag = tag;
        o.AddComponent<Laser>();
        Collider(o, 0.15f);
        return o;
    }

    static void AddButton(string name, GameObject parent, Action onClick) => Make(name, parent).AddComponent<Button>().onClick = onClick;
}
