using UnityEngine;

/// <summary>
/// Walks the player along its own forward and right (runs while Left Shift is held), turns it
/// with Mouse X and rolls it by _ZRTotate, which cameraRout sets.
/// </summary>
public class PlayerMove : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float runSpeed = 9f;
    public float _ZRTotate;
    [SerializeField] private float mouseSensitivity = 2f;
    private float yaw;

    private void Update()
    {
        float speed = Input.GetKey(KeyCode.LeftShift) ? runSpeed : moveSpeed;
        yaw += Input.GetAxis("Mouse X") * mouseSensitivity;
        Vector3 move = Quaternion.Euler(0f, yaw, 0f) * new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        transform.position += move * speed * Time.deltaTime;
        transform.rotation = Quaternion.Euler(0f, yaw, _ZRTotate);
    }
}
