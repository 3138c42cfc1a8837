// Stand-in for the on-screen joystick package that cameraRout reads: the host sets the stick's position.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public float Horizontal { get; set; }
    public float Vertical { get; set; }
}
