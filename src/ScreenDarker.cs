/*
 * Fades a full-screen image between Black and Invicible. Other scripts call ChangeMode and then
 * poll IsReady to learn when the screen is fully black. It starts black and, since mode defaults
 * to false, fades in on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenDarker : MonoBehaviour
{
    [SerializeField] private Image imag;
    [SerializeField] private Color Black;
    [SerializeField] private Color Invicible;
    private float fadeSpeed = 5f;
    public bool mode;
    public bool IsReady;
    void Start()
    {
        imag.color = Black;
    }

    void Update()
    {
        if (mode)
        {
            // This is an exponential approach: with speed 5 at 50 fps, each frame closes a tenth
            // of the remaining gap.
            imag.color = Color.Lerp(imag.color, Black, fadeSpeed*Time.deltaTime);
            // Color equality is approximate in Unity, so the lerp counts as reached once it is
            // close enough.
            if(imag.color == Black)
            {
                IsReady = true;
            }
        }
        else
        {
            IsReady = false;
            imag.color = Color.Lerp(imag.color, Invicible, fadeSpeed * Time.deltaTime);
        }
    }

    public void ChangeMode(bool newMode,float newSpeed = 5f)
    {
        mode = newMode;
        fadeSpeed = newSpeed;
    }
}
