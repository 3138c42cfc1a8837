/*
 * Sends this object's serialized Answer to the scene's TeEndTVSKR whenever a collider on layer 6
 * enters its trigger.
 */
using UnityEngine;

public class Chooser : MonoBehaviour
{
    private TeEndTVSKR TVSKR;
    [SerializeField] private string Answer;
    void Start()
    {
        TVSKR = FindAnyObjectByType<TeEndTVSKR>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 6) 
        {
            TVSKR.GetChoose(Answer);
        }
    }
}
