/*
 * Tracks player health, flashes a red overlay on damage and fades it back toward InvicScr. Each
 * time health drops below zero, walk and run speeds shrink by 20% and health refills to 100. Once
 * moveSpeed falls under 40% of its starting value, the screen darkens and scene 0 reloads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    [SerializeField] private float Health;
    private PlayerMove PlayerMV;
    [SerializeField] private Image Redder;
    [SerializeField] private float speedInvic;
    [SerializeField] private Color ResScr;
    [SerializeField] private Color InvicScr;
    private AudioSource hurtSound;
    private ScreenDarker Darker;
    float deathSpeed;
    private void Start()
    {
        PlayerMV = GetComponent<PlayerMove>();
        hurtSound = GetComponent<AudioSource>();
        Darker = FindAnyObjectByType<ScreenDarker>();
        deathSpeed = PlayerMV.moveSpeed * 0.4f;
    }

    private void Update()
    {
        Redder.color = Color.Lerp(Redder.color,InvicScr,speedInvic*Time.deltaTime);
        if (Health < 0)
        {
            PlayerMV.moveSpeed*=0.8f;
            PlayerMV.runSpeed*= 0.8f;
            Health = 100;
        }
        // deathSpeed is 0.4 times the starting speed. Since 0.8^4 = 0.41 and 0.8^5 = 0.33, this
        // triggers after the fifth time health goes below zero. Health of exactly 0 does not
        // count.
        if(deathSpeed > PlayerMV.moveSpeed)
        {
            Darker.ChangeMode(true, 5f);
            if (Darker.IsReady)
            {
                SceneManager.LoadScene(0);
            }
        }
    }

    public void GetHurt(float damage)
    {
        Health-= damage;
        Redder.color = ResScr;
        hurtSound.Play();
    }
}
