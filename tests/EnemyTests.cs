/*
 * Spawns enemy prefabs, taken from the scene's Spawner, into scene 0 and steps whole frames to
 * check hurting, shooting, death and wave spawning. Fire1 is held so that the player's weapon
 * shoots whatever is spawned ahead. Destroyed objects are checked with == against null. A
 * destroyed engine object stays a live reference, and only the engine's == operator reports it as
 * null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void HurtTrigger_ThePlayerTakesTheEnemysDamageAndTheSlimeIsSpent()
    {
        Scenes.Load(0);
        PlayerManager player = Find<PlayerManager>();
        // The slime spawns 1.5 units in front of the player. A single frame is expected to leave
        // the player at 90 health and destroy the slime.
        GameObject slime = Spawn("BaseEnemy", new Vector3(0, 1, 1.5f));
        Run(Frame);
        Assert.Equal(90f, Get<float>(player, "Health"));
        Assert.True(slime == null);

        // With the player moved to layer 0, the hurt trigger is expected not to fire: health stays
        // at 90 and the second slime survives.
        player.gameObject.layer = 0;
        slime = Spawn("BaseEnemy", new Vector3(0, 1, 1.5f));
        Run(Frame);
        Assert.Equal(90f, Get<float>(player, "Health"));
        Assert.True(slime != null);
    }

    [Fact]
    public void MonsterSlimeVizualizes_WobblesAndDropsTheBodyOnDeath()
    {
        Scenes.Load(0);
        MonsterSlimeVizualizes body = Spawn("BaseEnemy", new Vector3(0, 1.6f, 10)).transform.GetComponentInChildren<MonsterSlimeVizualizes>();
        Run(Frame);
        Assert.Equal(3, body.parts.Count);
        Vector3 before = body.parts[0].localPosition;
        // A quarter second of wobble must move the first of the three parts.
        Run(0.25f);
        Assert.NotEqual(before, body.parts[0].localPosition);

        // Firing is expected to strip every part, detach the body from the slime, disable it and
        // let it fall from its 1.6 spawn height to below 1.5.
        Input.SetButton("Fire1", true);
        Run(0.5f);
        Assert.Empty(body.parts);
        Assert.Null(body.transform.parent);
        Assert.False(body.enabled);
        Assert.True(body.transform.position.y < 1.5f);
    }

    [Fact]
    public void BaseAI_HitsTakeHealthAndPartsASlimeDiesAtZeroAndTheNestIsLeftToItsSpawner()
    {
        Scenes.Load(0);
        BaseAI nest = Find<BaseAI>();
        GameObject slime = Spawn("BaseEnemy", new Vector3(0, 1.6f, 10));
        BaseAI ai = slime.GetComponent<BaseAI>();
        MonsterSlimeVizualizes body = slime.transform.GetComponentInChildren<MonsterSlimeVizualizes>();
        Input.SetButton("Fire1", true);
        Run(2 * Frame);
        Assert.Equal(20f, ai.Health);
        Assert.Equal(2, body.parts.Count);
        Run(0.2f);
        Assert.True(slime == null);
        Assert.True(body != null);

        // With the slime gone, the held fire reaches the nest. Its health is expected to reach
        // zero or less while the object itself is not destroyed.
        Run(1f);
        Assert.True(nest.Health <= 0);
        Assert.True(nest != null);
    }

    [Fact]
    public void FlyAI_IsShotDownAtZeroHealth()
    {
        Scenes.Load(0);
        GameObject fly = Spawn("FlyEnemy", new Vector3(0, 1.6f, 10));
        Input.SetButton("Fire1", true);
        Run(Frame);
        Assert.Equal(10f, fly.GetComponent<FlyAI>().Health);
        Run(0.1f);
        Assert.True(fly == null);
    }

    [Fact]
    public void Spawner_SendsWavesShowsTheNestsHealthAndOpensTheEndingBelowZero()
    {
        Scenes.Load(0);
        Spawner spawner = Find<Spawner>();
        BaseAI nest = spawner.GetComponent<BaseAI>();
        TextMeshProUGUI text = Get<TextMeshProUGUI>(spawner, "HealtTXT");
        Run(2.9f);
        Assert.Empty(Object.FindObjectsOfType<FlyAI>());
        Assert.Equal("100", text.text);
        Run(0.2f);
        int flyers = Object.FindObjectsOfType<FlyAI>().Length;
        Assert.InRange(flyers, 1, 3);
        // Each FlyAI is expected to be counted among the BaseAI objects too, so the total is the
        // flyers plus the nest.
        Assert.Equal(flyers + 1, Object.FindObjectsOfType<BaseAI>().Length);

        // Health of exactly zero shows the face text but neither requests a scene nor stops the
        // waves. Only below zero is the Ending scene requested and spawning stopped.
        nest.Health = 0;
        Run(3f);
        Assert.Equal("[ (# _ #) ]", text.text);
        Assert.Equal(-1, SceneManager.requested);
        Assert.True(Object.FindObjectsOfType<FlyAI>().Length > flyers);

        nest.Health = -1;
        Run(Frame);
        Assert.Equal(Scenes.Ending, SceneManager.requested);
        flyers = Object.FindObjectsOfType<FlyAI>().Length;
        Run(4f);
        Assert.Equal(flyers, Object.FindObjectsOfType<FlyAI>().Length);
    }

    [Fact]
    public void Spawner_WaitsForWaitDestroyAndSpawnsOnlyThePrefabItHas()
    {
        Scenes.Load(0);
        Spawner spawner = Find<Spawner>();
        GameObject gate = Scenes.Make("Gate");
        Engine.Set(spawner, "WaitDestroy", gate);
        Engine.Set(spawner, "FlyEnemy", null);
        Run(4f);
        Assert.Single(Object.FindObjectsOfType<BaseAI>());
        Object.Destroy(gate);
        Run(2 * Frame);
        Assert.True(Object.FindObjectsOfType<BaseAI>().Length > 1);
        Assert.Empty(Object.FindObjectsOfType<FlyAI>());
    }
}
