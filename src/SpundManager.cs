using UnityEngine;

/// <summary>
/// Crossfades from background music to the main track once obj is destroyed; ModeChn can switch it
/// either way later.
/// </summary>
public class SpundManager : MonoBehaviour
{
    [SerializeField] private AudioSource FonMus;
    [SerializeField] private AudioSource BaseMus;
    [SerializeField] private GameObject obj;
    private bool mode ;
    private bool switchedOnDestroy;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // switchedOnDestroy makes the destroyed-object switch happen only once, so a later
        // ModeChn(false) is not overridden.
        if(obj == null &&!switchedOnDestroy)
        {
            mode = true;
            switchedOnDestroy = true;
        }
        if (mode)
        {
            // Volume moves 1 per second, so a full crossfade takes one second.
            BaseMus.volume = Mathf.MoveTowards(BaseMus.volume, 1, 1f * Time.deltaTime);
            FonMus.volume = Mathf.MoveTowards(FonMus.volume, 0, 1f * Time.deltaTime);
        }
        if (!mode)
        {
            BaseMus.volume = Mathf.MoveTowards(BaseMus.volume, 0, 1f * Time.deltaTime);
            FonMus.volume = Mathf.MoveTowards(FonMus.volume, 1, 1f * Time.deltaTime);
        }
    }
    public void ModeChn(bool mod)
    {
        mode = mod;
    }
}
