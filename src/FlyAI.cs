using UnityEngine;

/// <summary>
/// A flyer's health: a hit lowers it, and at 0 or below the flyer is destroyed.
/// </summary>
public class FlyAI : MonoBehaviour
{
    public float Health = 20f;

    public void GetHUUURt(float damage)
    {
        Health -= damage;
        if (Health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
