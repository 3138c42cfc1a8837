/*
 * Builds each scene in code. Load clears the engine, then builds the ending for index 1 and the
 * level for any other index. Make creates an object under an optional parent at a local position.
 * Add attaches a component and writes its fields by name through Engine.Set, as a saved scene
 * would fill them. Objects meant only to be cloned are built in the scene and then passed to
 * Engine.Prefab, which takes them and their children out of it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's scenes, built in code and wired as a Unity scene would hold them. Art is blank.
/// Scene 0 is the level, scene 1 the ending.
/// </summary>
public static class Scenes
{
    public const int Ending = 1;

    public static void Load(int scene)
    {
        Engine.Clear();
        if (scene == Ending)
        {
            BuildEnding();
        }
        else
        {
            BuildLevel();
        }
    }

    public static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        // SetParent keeps the new object's world position, which is the origin, so localPosition
        // must be set after it to be relative to the parent.
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields, given as name and value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        // Fields come in name, value pairs: Add<BaseAI>(slime, "Health", 30f, "Damage", 10f) sets
        // Health to 30 and Damage to 10. An odd count fails on fields[i + 1], and a name missing
        // from the type and its bases throws MissingFieldException. The value's type must fit the
        // field, so floats are written as 100f.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Engine.Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    private static TextMeshProUGUI Text(string name) => Add<TextMeshProUGUI>(Make(name));

    private static ScreenDarker Darkener()
    {
        GameObject go = Make("Darkener");
        // Add<Image>(go) runs as an argument, so the Image is attached to go before the
        // ScreenDarker that receives it.
        return Add<ScreenDarker>(go, "imag", Add<Image>(go), "Black", new Color(0, 0, 0), "Invicible", new Color(0, 0, 0, 0));
    }

    private static void Music()
    {
        GameObject go = Make("Music");
        Add<SpundManager>(go, "FonMus", Add<AudioSource>(go), "BaseMus", Add<AudioSource>(go, "volume", 0f));
    }

    /// <summary>The player (layer 6) and its camera child; returns the camera.</summary>
    public static Camera Player()
    {
        GameObject player = Make("Player", new Vector3(0, 1, 0));
        player.layer = 6;
        Add<SphereCollider>(player, "radius", 1f);
        PlayerMove move = Add<PlayerMove>(player);
        Add<AudioSource>(player);
        Add<PlayerManager>(player, "Health", 100f, "Redder", Add<Image>(Make("Redder")), "speedInvic", 2f,
            "ResScr", new Color(1, 0, 0, 0.5f), "InvicScr", new Color(1, 0, 0, 0));

        // Local y 0.6 under the player at y 1 puts the camera at world (0, 1.6, 0).
        GameObject view = Make("PlayerCamera", new Vector3(0, 0.6f, 0), player.transform);
        view.tag = "MainCamera";
        GameObject impact = Make("Impact");
        Add<ParticleSystem>(impact);
        GameObject trail = Make("Trail");
        Add<TrailMove>(trail);
        // impact and trail were built in the scene above and are taken out of it here, so only
        // their clones ever run.
        Add<Weapon>(view, "muzzleFlash", Add<ParticleSystem>(view), "impactEffect", Engine.Prefab(impact),
            "reloadSound", Add<AudioSource>(view), "trailHitPrefab", Engine.Prefab(trail),
            "ComboTXT", Text("Combo"), "FullCombo", new Color(1, 0.8f, 0), "smallcombo", new Color(1, 1, 1), "ComboToZeroTimer", 2f,
            "PlusAmmo", Text("PlusAmmo"), "PlusAmmoCol", new Color(0, 1, 0), "GoToPlusAmmoColor", new Color(0, 1, 0, 0), "speedToInvicible", 2f);
        Add<Telepathy>(view);
        Add<cameraRout>(view, "_joy", Add<Joystick>(Make("Joystick")), "_speed", 5f, "_PM", move,
            "targetTransform", Make("Shake", default, view.transform).transform, "basetimer", 0.05f, "SmoothShacke", 10f);
        return Add<Camera>(view);
    }

    private static void BuildLevel()
    {
        Camera intro = Add<Camera>(Make("IntroCamera", new Vector3(0, 10, -30)));
        ScreenDarker darker = Darkener();
        Camera view = Player();
        Add<Eventer>(Make("Eventer"), "StartCamera", intro, "SecondCamera", view, "GoTo", view.transform, "SpeedMove", 10f,
            "Disabled", Make("Curtain", new Vector3(0, 1, 2)).transform, "screenDarker", darker);

        // Seen from (0, 1.6, 0), the crate is sqrt(9 + 27) = 6 units away at yaw -30 degrees.
        // PlayerMove turns by Mouse X times 2 each frame, so Program's first 15 frames of Mouse X
        // -1 reach the same -30.
        GameObject crate = Make("Crate", new Vector3(-3, 1.6f, 5.196f));
        Add<SphereCollider>(crate, "radius", 0.5f);
        Add<Rigidbody>(crate, "useGravity", false);
        Music();

        // The slime is built at the origin and becomes a prefab at the Spawner below, with Body
        // and Hurt taken out of the scene along with it.
        GameObject slime = Make("Slime");
        Add<SphereCollider>(slime, "radius", 1f);
        Add<BaseAI>(slime, "Health", 30f, "Damage", 10f);
        GameObject body = Make("Body", default, slime.transform);
        Add<Rigidbody>(body, "isKinematic", true);
        for (int i = 0; i < 3; i++)
        {
            Add<MeshRenderer>(Make("Part", default, body.transform), "material", new Material());
        }
        Add<MonsterSlimeVizualizes>(body);
        GameObject hurt = Make("Hurt", default, slime.transform);
        Add<SphereCollider>(hurt, "radius", 0.8f, "isTrigger", true);
        Add<HurtTrigger>(hurt);
        GameObject fly = Make("Fly");
        Add<SphereCollider>(fly, "radius", 0.7f);
        Add<FlyAI>(fly);

        // The nest has no MonsterSlimeVizualizes below it, so BaseAI.GetHurrrt only lowers its
        // Health and never destroys it.
        GameObject nest = Make("Nest", new Vector3(0, 1.6f, 30));
        Add<SphereCollider>(nest, "radius", 2f);
        Add<BaseAI>(nest, "Health", 100f);
        Add<Spawner>(nest, "BaseEnemy", Engine.Prefab(slime), "FlyEnemy", Engine.Prefab(fly),
            "CreatePosBase", Make("SlimeSpawn", new Vector3(0, 1.6f, 25)).transform, "CreatePosFly", Make("FlySpawn", new Vector3(4, 6, 30)).transform,
            "createTimer", 3f, "CreateBarer", new Vector2(1, 3), "SceneOpen", Ending, "HealtTXT", Text("NestHealth"));
    }

    private static void BuildEnding()
    {
        Darkener();
        Player();
        Music();
        GameObject tv = Make("TV", new Vector3(0, 1, 10));
        Add<SphereCollider>(tv, "radius", 2f, "isTrigger", true);
        GameObject yesEnd = Make("YesEnding"), noEnd = Make("NoEnding");
        // Inactive objects are left out of FindObjectsOfType, and so out of every frame step,
        // until something activates them.
        yesEnd.SetActive(false);
        noEnd.SetActive(false);
        Add<TeEndTVSKR>(tv, "materials", new[] { new Material(), new Material(), new Material(), new Material() }, "Text", Text("TVText"),
            "Timing", new[] { 2f, 2f, 2f }, "BaseChoose", new[] { "Испытание окончено.", "Осталась формальность.", "Вы согласны?" },
            "TV", Add<MeshRenderer>(tv), "YESTE", Make("YesMarker", new Vector3(-3, 0, 14)).transform,
            "NOTR", Make("NoMarker", new Vector3(3, 0, 14)).transform, "YESend", yesEnd, "NOend", noEnd, "choose", "d");
        foreach (var (answer, x) in new[] { ("YES", -3f), ("NO", 3f) })
        {
            GameObject choice = Make("Choose" + answer, new Vector3(x, 1, 12));
            Add<SphereCollider>(choice, "radius", 1f, "isTrigger", true);
            Add<Chooser>(choice, "Answer", answer);
        }
    }
}
