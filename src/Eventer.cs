/*
 * Runs a one-time intro: StartCamera glides toward GoTo at SpeedMove units per second until it is
 * within 3 units. Then it hides Disabled and asks the ScreenDarker to fade to black. Once the
 * darker reports IsReady, it swaps to SecondCamera, fades back in and disables itself so Update
 * stops.
 */
using UnityEngine;

public class Eventer : MonoBehaviour
{
    [SerializeField] private Camera StartCamera;
    [SerializeField] private Camera SecondCamera;
    [SerializeField] private Transform GoTo;
    [SerializeField] private float SpeedMove;
    [SerializeField] private Transform Disabled;
    [SerializeField] private ScreenDarker screenDarker;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(StartCamera.transform.position, GoTo.position) > 3)
        {
            StartCamera.transform.position = Vector3.MoveTowards(StartCamera.transform.position, GoTo.position, SpeedMove * Time.deltaTime);
        }
        else
        {
            if (Disabled != null)
            {
                Disabled.gameObject.SetActive(false);
            }
            if (screenDarker != null) 
            {
                screenDarker.ChangeMode(true, 5f);
                // ChangeMode(true) is repeated every frame until ScreenDarker's own Update sets
                // IsReady. Without a screenDarker the cameras are never swapped.
                if (screenDarker.IsReady)
                {
                    SecondCamera.enabled = true;
                    StartCamera.enabled = false;
                    screenDarker.ChangeMode(false, 5f);
                    enabled = false;
                }
            }

        }
    }
}
