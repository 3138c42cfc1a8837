/*
 * Plays the game headlessly. Play resets the shared fields, seeds Random, loads scene 0 and feeds
 * a fixed input script through Hold, Click and Run. Only Run advances frames, and it prints a
 * status line every 60 frames. Once a script sets SceneManager.requested, Run loads that scene and
 * cuts the current phase short, so the later phases play on in the new scene.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host, doing Unity's part: loads the scene asked for, steps its frames at 60 a second with a
/// fixed input script that plays the game through, and prints what the scripts did once a second.
/// </summary>
public static class Program
{
    private const float Frame = 1f / 60f;
    /// <summary>
    /// Play returns this list itself, not a copy, so a later call to Play clears the list the
    /// caller holds.
    /// </summary>
    private static readonly List<int> asked = new List<int>();
    private static System.Action<string> print;
    /// <summary>
    /// frames counts steps since Play began and is not reset by a load, so the status seconds run
    /// on across scenes.
    /// </summary>
    private static int scene, frames;

    public static void Main() => Play(System.Console.WriteLine);

    /// <summary>Plays from scene 0 to the ending's request for scene 0; returns the scenes asked for.</summary>
    public static List<int> Play(System.Action<string> output)
    {
        print = output;
        asked.Clear();
        frames = 0;
        // A fixed seed makes every Random.Range draw repeat, and so the whole run repeats.
        Random.InitState(1);
        Scenes.Load(scene = 0);
        Run(7f);
        Hold("Mouse X", -1f, 0.25f);
        Click(0f);
        Hold("Mouse ScrollWheel", 0.5f, 0.1f);
        Hold("Mouse X", 1f, 0.5f);
        Click(0.3f);
        Hold("Mouse X", -1f, 0.25f);
        Hold("Vertical", 1f, 1f);
        Input.SetKey(KeyCode.LeftShift, true);
        Hold("Vertical", 1f, 0.5f);
        Input.SetKey(KeyCode.LeftShift, false);
        Hold("Horizontal", 1f, 0.5f);
        Hold("Horizontal", -1f, 0.5f);
        Run(0.5f);
        Input.SetButton("Fire1", true);
        Run(60f);

        Hold("Vertical", 1f, 1.5f);
        Run(4.5f);
        Hold("Horizontal", -1f, 0.6f);
        Hold("Vertical", 1f, 0.7f);
        Run(12f);
        Input.SetKey(KeyCode.Space, true);
        Run(5f);
        return asked;
    }

    private static void Hold(string axis, float value, float seconds)
    {
        Input.SetAxis(axis, value);
        Run(seconds);
        Input.SetAxis(axis, 0f);
    }

    /// <summary>
    /// Holds the right mouse button for one frame plus held, then releases it for one frame so the
    /// release is seen; Click(0.3f) gives Round(19.0) = 19 pressed frames.
    /// </summary>
    private static void Click(float held)
    {
        Input.SetMouseButton(1, true);
        Run(Frame + held);
        Input.SetMouseButton(1, false);
        Run(Frame);
    }

    /// <summary>Steps the frames; stops early when a script asks for a scene, and loads it.</summary>
    private static void Run(float seconds)
    {
        // Rounding turns seconds into whole frames: 0.25 s is 15 frames, and anything under half a
        // frame runs none.
        for (int i = (int)System.MathF.Round(seconds / Frame); i > 0; i--)
        {
            Engine.Step(Frame);
            if (++frames % 60 == 0)
            {
                Status();
            }
            // Scenes.Load runs Engine.Clear, which sets requested back to -1, so one request loads
            // the scene once.
            if (SceneManager.requested >= 0)
            {
                print($"scene {SceneManager.requested} asked for");
                asked.Add(scene = SceneManager.requested);
                Scenes.Load(scene);
                return;
            }
        }
    }

    private static void Status()
    {
        Camera camera = Object.FindObjectsOfType<Camera>().First(c => c.enabled);
        Spawner nest = Object.FindAnyObjectByType<Spawner>();
        Weapon weapon = Object.FindAnyObjectByType<Weapon>();
        PlayerManager player = Object.FindAnyObjectByType<PlayerManager>();
        ScreenDarker darker = Object.FindAnyObjectByType<ScreenDarker>();
        TeEndTVSKR tv = Object.FindAnyObjectByType<TeEndTVSKR>();
        // The nest is left out by skipping any BaseAI whose object also has a Spawner.
        int enemies = Object.FindObjectsOfType<BaseAI>().Count(ai => !ai.GetComponent<Spawner>()) + Object.FindObjectsOfType<FlyAI>().Length;
        print($"{frames / 60}s scene {scene}: camera {camera.gameObject.name}, nest {(nest ? Engine.Get<TextMeshProUGUI>(nest, "HealtTXT").text : "-")}, "
            + $"enemies {enemies}, ammo {Engine.Get<int>(weapon, "currentAmmo")}, combo {Engine.Get<TextMeshProUGUI>(weapon, "ComboTXT").text}, "
            + $"health {Engine.Get<float>(player, "Health")}, speed {player.GetComponent<PlayerMove>().moveSpeed}, "
            + $"darkener {(darker.mode ? "to black" : "to clear")}{(darker.IsReady ? ", ready" : "")}, TV {(tv ? Engine.Get<TextMeshProUGUI>(tv, "Text").text : "-")}");
    }
}
