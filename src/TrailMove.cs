/*
 * Moves the object toward its parent's world position captured at Start, with a per-frame step of
 * lifetime divided by deltaTime, and destroys it once lifetime drops below zero. It needs a
 * parent.
 */
using UnityEngine;

public class TrailMove : MonoBehaviour
{
    [SerializeField] private Vector3 targetPos;
    public float lifetime = 0.3f;
    public void Start()
    {
        targetPos = transform.parent.position;
    }
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position,targetPos,(lifetime / Time.deltaTime));
        lifetime-= Time.deltaTime;
        if(lifetime < 0)
        {
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
    }
}
