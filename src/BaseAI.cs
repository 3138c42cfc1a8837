using UnityEngine;

/// <summary>
/// An enemy's health. A slime (a MonsterSlimeVizualizes among its children) loses a part on each
/// hit and dies at 0 or below; an AI without one, such as the nest, is left to its Spawner.
/// </summary>
public class BaseAI : MonoBehaviour
{
    public float Health = 100f;
    public float Damage = 10f;

    public void GetHurrrt(float damage)
    {
        Health -= damage;
        MonsterSlimeVizualizes vizualizes = GetComponentInChildren<MonsterSlimeVizualizes>();
        if (vizualizes != null)
        {
            vizualizes.RemoveRandomPart();
            if (Health <= 0)
            {
                Die(vizualizes);
            }
        }
    }

    // Called by HurtTrigger once the player is hurt: the slime spends itself on the player.
    public void PlayerHurt()
    {
        MonsterSlimeVizualizes vizualizes = GetComponentInChildren<MonsterSlimeVizualizes>();
        if (vizualizes != null)
        {
            Die(vizualizes);
        }
    }

    private void Die(MonsterSlimeVizualizes vizualizes)
    {
        vizualizes.Die();
        Destroy(gameObject);
    }
}
