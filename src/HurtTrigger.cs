/*
 * Damages a player entering this trigger by the parent AI's Damage value, then notifies that AI
 * through PlayerHurt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HurtTrigger : MonoBehaviour
{
    private BaseAI AI;
    void Start()
    {
        AI = GetComponentInParent<BaseAI>();
    }


    void Update()
    {
    }

    void OnTriggerEnter( Collider other ) {
        // Only colliders on layer 6 that carry a PlayerManager are hurt.
        if(other.gameObject.layer == 6) {
            if(other.GetComponent<PlayerManager>()) {
                other.GetComponent<PlayerManager>().GetHurt(AI.Damage);
                AI.PlayerHurt();
            }
        }
    }
}
