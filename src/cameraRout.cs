/*
 * Adds camera shake and roll for movement input from the keyboard axes or an on-screen Joystick.
 * Vertical input beyond 0.4 or horizontal beyond 0.9 triggers Shake. Horizontal input also leans
 * PlayerMove's _ZRTotate toward -5 or 5 and eases it back to 0 otherwise. The shake coroutine
 * nudges targetTransform toward random offsets around its starting local position and resets it
 * there when done.
 */
using UnityEngine;

public class cameraRout : MonoBehaviour
{
    [SerializeField] private Joystick _joy;
    [SerializeField] private float _speed;
    [SerializeField] private PlayerMove _PM;
    [SerializeField] private Transform targetTransform;
    [SerializeField] private float shakePower = 0.5f; 
    [SerializeField] private float shakeDuration =0.5f; 
    [SerializeField] private float dampingSpeed = 1.0f;

    [SerializeField] private float basetimer;
    float _Timer;

    [SerializeField] private float SmoothShacke;
    private Vector3 shakeOffset;
    /// <summary>
    /// The target's local position at Start: shakes centre on and end at it.
    /// </summary>
    private Vector3 initialPosition;
    private bool isShaking ;
    private float currentShakeDuration = 1f ;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        initialPosition = targetTransform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Both vertical branches shake identically.
        if (Input.GetAxis("Vertical") > 0.4f || _joy.Vertical > 0.4f)
        {
            Shake(shakePower, shakeDuration);
        }
        else if (Input.GetAxis("Vertical") < -0.4f || _joy.Vertical < -0.4f)
        {
            Shake(shakePower, shakeDuration);
        }

        if (Input.GetAxis("Horizontal") > 0.9f || _joy.Horizontal > 0.9f)
        {
            Shake(shakePower, shakeDuration);
            _PM._ZRTotate = Mathf.Lerp(_PM._ZRTotate, -5, _speed * Time.deltaTime);
        }
        else if (Input.GetAxis("Horizontal") < -0.9f || _joy.Horizontal < -0.9f)
        {
            Shake(shakePower, shakeDuration);
            _PM._ZRTotate = Mathf.Lerp(_PM._ZRTotate, 5, _speed * Time.deltaTime);
        }
        else
        {
            // Recentering is linear, at three times _speed per second, unlike the proportional
            // lean.
            _PM._ZRTotate = Mathf.MoveTowards(_PM._ZRTotate, 0, (_speed*3) * Time.deltaTime);
        }
    }
    public void Shake(float power, float duration)
    {
        shakePower = power;
        shakeDuration = duration;

        // While a shake runs, repeated calls only refill its remaining time, so held input keeps a
        // single coroutine alive.
        if (!isShaking)
        {
            StartCoroutine(ShakeCoroutine());
        }
        else
        {
            currentShakeDuration = shakeDuration; 
        }
    }

    private System.Collections.IEnumerator ShakeCoroutine()
    {
        isShaking = true;
        currentShakeDuration = shakeDuration;

        while (currentShakeDuration > 0)
        {
            _Timer -= Time.deltaTime;
            // _Timer persists across shakes, so a new offset is chosen every basetimer seconds
            // rather than every frame.
            if (_Timer < 0 )
            {
                // The vertical range is wider: with power 0.5, x and z fall within ±0.4 and y
                // within ±0.9.
                shakeOffset = new Vector3(
                Random.Range(-0.8f, 0.8f) * shakePower,
                Random.Range(-1.8f, 1.8f) * shakePower,
                Random.Range(-0.8f, 0.8f) * shakePower
                );
                _Timer = basetimer;
            }
            targetTransform.localPosition = Vector3.Lerp(targetTransform.localPosition,initialPosition + shakeOffset, SmoothShacke * Time.deltaTime);

            // With a duration of 0.5 and dampingSpeed 1, shaking stops half a second after the
            // last Shake call.
            currentShakeDuration -= Time.deltaTime * dampingSpeed;


            yield return null;
        }

        targetTransform.localPosition = initialPosition;

        isShaking = false;
    }
}
