/*
 * Checks the player's weapon, grab, camera shake and movement by setting input, stepping whole
 * frames and reading private fields through Get. The expected values build on one another: a
 * 30-round magazine, 10 damage per shot, and walking and running at 5 and 9 units per second.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void Weapon_FireShootsTheNestAlongTheMainCameraAndCountsTheCombo()
    {
        Scenes.Load(0);
        Weapon weapon = Find<Weapon>();
        BaseAI nest = Find<BaseAI>();
        TextMeshProUGUI combo = Get<TextMeshProUGUI>(weapon, "ComboTXT");
        Input.SetButton("Fire1", true);
        Run(Frame);
        Assert.True(combo.color == Get<Color>(weapon, "FullCombo"));
        Assert.Equal(28f, Find<TrailMove>().transform.position.z, 3);
        Run(0.5f);
        Input.SetButton("Fire1", false);
        Run(Frame);
        // Rounds missing from the 30-round magazine are the shots fired. Each shot is expected to
        // take 10 from the nest's 100 health.
        int shots = 30 - Get<int>(weapon, "currentAmmo");
        Assert.InRange(shots, 8, 10);
        Assert.Equal(100 - 10 * shots, nest.Health);
        Assert.Equal(shots.ToString(), combo.text);
        Assert.True(combo.gameObject.activeSelf);
        // There is one particle system per hit plus the scene's own; 2.1 seconds later only that
        // one remains.
        Assert.Equal(shots + 1, Object.FindObjectsOfType<ParticleSystem>().Length);

        Run(2.1f);
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>());
        Assert.Equal("0", combo.text);
        Assert.False(combo.gameObject.activeSelf);
    }

    [Fact]
    public void Weapon_ReloadsOnRBelowMaxAndWhenEmpty()
    {
        Scenes.Load(0);
        Weapon weapon = Find<Weapon>();
        Input.SetKey(KeyCode.R, true);
        Run(Frame);
        Input.SetKey(KeyCode.R, false);
        Assert.False(Get<AudioSource>(weapon, "reloadSound").isPlaying);

        Input.SetButton("Fire1", true);
        Run(0.2f);
        Input.SetButton("Fire1", false);
        Input.SetKey(KeyCode.R, true);
        Run(Frame);
        Assert.True(Get<AudioSource>(weapon, "reloadSound").isPlaying);
        // The reload is expected to end between 1.4 and 1.6 seconds after R.
        Run(1.4f);
        Assert.InRange(Get<int>(weapon, "currentAmmo"), 1, 29);
        Run(0.2f);
        Assert.Equal(30, Get<int>(weapon, "currentAmmo"));

        Input.SetButton("Fire1", true);
        Run(2.5f);
        Assert.Equal(0, Get<int>(weapon, "currentAmmo"));
        // An empty magazine is expected to reload by itself. With Fire1 still held, it is then
        // partly spent again.
        Run(1.1f);
        Assert.InRange(Get<int>(weapon, "currentAmmo"), 20, 29);

        Input.SetButton("Fire1", false);
        Engine.Set(weapon, "reloadSound", null);
        Input.SetKey(KeyCode.R, false);
        Input.SetKey(KeyCode.R, true);
        Run(1.6f);
        Assert.Equal(30, Get<int>(weapon, "currentAmmo"));
    }

    [Fact]
    public void Weapon_MoreThanAHundredComboHitsGiveAHundredRounds()
    {
        Scenes.Load(0);
        Weapon weapon = Find<Weapon>();
        Engine.Set(weapon, "fireRate", 1000f);
        Engine.Set(weapon, "maxAmmo", 200);
        Find<BaseAI>().Health = 10000;
        Input.SetButton("Fire1", true);
        // At a fire rate of 1000, one shot lands per frame, so 101 frames leave 200 - 101 = 99.
        // The next hit is expected to give 100 rounds: 99 - 1 + 100 = 198.
        Run(101 * Frame);
        Assert.Equal(99, Get<int>(weapon, "currentAmmo"));
        Run(Frame);
        Assert.Equal(198, Get<int>(weapon, "currentAmmo"));
        Assert.InRange(Get<TextMeshProUGUI>(weapon, "PlusAmmo").color.a, 0.9f, 1f);
    }

    [Fact]
    public void TrailMove_FliesFromTheHitToTheWeaponAndIsGoneAfterItsLifetime()
    {
        Scenes.Load(0);
        Input.SetButton("Fire1", true);
        Run(Frame);
        Input.SetButton("Fire1", false);
        Transform trail = Find<TrailMove>().transform;
        Assert.Equal(28f, trail.position.z, 3);
        // Two frames after the hit at z 28, the trail is expected to be back at the camera.
        Run(2 * Frame);
        Assert.True(Vector3.Distance(trail.position, Camera.main.transform.position) < 0.2f);
        Run(0.3f);
        Assert.Null(Find<TrailMove>());
    }

    [Fact]
    public void Telepathy_GrabsHoldsAndThrowsTheCrate()
    {
        Scenes.Load(0);
        Telepathy telepathy = Find<Telepathy>();
        Rigidbody crate = Find<Rigidbody>();
        Hold("Mouse X", -1f, 0.25f);
        Click(Frame);
        Assert.False(crate.useGravity);
        // The crate is grabbed at 5.5 units. A scroll of -10 leaves 2, and the crate is pulled to
        // that distance.
        Assert.Equal(5.5f, telepathy.holdDistance, 3);
        Hold("Mouse ScrollWheel", -10f, Frame);
        Assert.Equal(2f, telepathy.holdDistance);
        Run(1f);
        Transform view = Camera.main.transform;
        Assert.Equal(2f, Vector3.Distance(crate.position, view.position), 1);

        // A quarter-second click is expected to throw the crate along the view at 120 to 130 units
        // per second.
        Click(0.25f);
        Assert.True(crate.useGravity);
        Assert.False(crate.isKinematic);
        Assert.InRange(Vector3.Dot(crate.velocity, view.forward), 120f, 130f);
    }

    [Fact]
    public void Telepathy_RefusesWhatHasNoRigidbodyAndRestoresTheKinematicFlag()
    {
        Scenes.Load(0);
        Telepathy telepathy = Find<Telepathy>();
        Spawn("FlyEnemy", new Vector3(0, 1.6f, 8));
        Click(Frame);
        // The fly in front has no Rigidbody, so nothing is grabbed.
        Assert.False(Get<bool>(telepathy, "isGrabbing"));

        Rigidbody crate = Find<Rigidbody>();
        crate.isKinematic = true;
        Hold("Mouse X", -1f, 0.25f);
        Click(Frame);
        Assert.False(crate.isKinematic);
        Click(Frame);
        Assert.True(crate.isKinematic);
    }

    [Fact]
    public void CameraRout_ShakesOnMovementAndRollsThePlayerOnStrongSidewaysInput()
    {
        Scenes.Load(0);
        PlayerMove move = Find<PlayerMove>();
        Transform shaken = Get<Transform>(Find<cameraRout>(), "targetTransform");
        Vector3 rest = shaken.localPosition = new Vector3(0, 0.2f, 0);
        Run(0.5f);
        Assert.Equal(rest, shaken.localPosition);
        Find<Joystick>().Vertical = 0.5f;
        Run(0.2f);
        Assert.NotEqual(rest, shaken.localPosition);
        Find<Joystick>().Vertical = 0f;
        Run(1f);
        Assert.Equal(rest, shaken.localPosition);

        Hold("Horizontal", 1f, 1f);
        // Full sideways input held for a second brings the roll near -5 or +5, by its side.
        // Release returns it to exactly 0.
        Assert.InRange(move._ZRTotate, -5f, -4.9f);
        Hold("Horizontal", -1f, 1f);
        Assert.InRange(move._ZRTotate, 4.9f, 5f);
        Run(0.4f);
        Assert.Equal(0f, move._ZRTotate);
    }

    [Fact]
    public void PlayerManager_HurtsRefillsSlowsAndLoadsSceneZeroBelowTheThreshold()
    {
        Scenes.Load(1);
        PlayerManager player = Find<PlayerManager>();
        PlayerMove move = Find<PlayerMove>();
        ScreenDarker darker = Find<ScreenDarker>();
        Run(Frame);
        player.GetHurt(30);
        Assert.Equal(70f, Get<float>(player, "Health"));
        Assert.True(Get<Image>(player, "Redder").color == new Color(1, 0, 0, 0.5f));
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        for (int i = 0; i < 4; i++)
        {
            player.GetHurt(200);
            Run(Frame);
        }
        // Each hurt below zero is expected to refill health to 100 and scale both speeds by 0.8.
        // After four, 5 × 0.8^4 = 2.048 and 9 × 0.8^4 = 3.6864.
        Assert.Equal(100f, Get<float>(player, "Health"));
        Assert.Equal(2.048f, move.moveSpeed, 3);
        Assert.Equal(3.6864f, move.runSpeed, 3);
        Assert.False(darker.mode);

        // A fifth hurt is expected to turn the darker's mode on at once and request scene 0 only
        // within the next three seconds.
        player.GetHurt(200);
        Run(Frame);
        Assert.True(darker.mode);
        Assert.Equal(-1, SceneManager.requested);
        Run(3f);
        Assert.Equal(0, SceneManager.requested);
    }

    [Fact]
    public void PlayerMove_WalksRunsTurnsAndRolls()
    {
        Scenes.Load(1);
        Transform player = Find<PlayerMove>().transform;
        Input.SetAxis("Vertical", 1f);
        Run(1f);
        Assert.Equal(5f, player.position.z, 3);
        Input.SetKey(KeyCode.LeftShift, true);
        Run(1f);
        Input.SetKey(KeyCode.LeftShift, false);
        Input.SetAxis("Vertical", 0f);
        // One second walking and one second running give z = 5 + 9 = 14.
        Assert.Equal(14f, player.position.z, 3);

        Hold("Mouse X", 1f, 0.75f);
        Hold("Horizontal", 0.5f, 1f);
        // Mouse X at 1 for 0.75 seconds turns the player 90 degrees to face +x. Half Horizontal
        // for a second then moves it 0.5 × 5 = 2.5 units toward -z, to 11.5.
        Assert.Equal(1f, player.forward.x, 3);
        Assert.Equal(11.5f, player.position.z, 3);

        Find<PlayerMove>()._ZRTotate = 5f;
        Run(Frame);
        // A 5-degree roll leaves the up vector's y at cos 5° ≈ 0.9962.
        Assert.Equal(0.9962f, (player.rotation * Vector3.up).y, 3);
    }
}
