/*
 * Runs a timed TV sequence that starts when an object on layer 6 enters the trigger. While choose
 * holds "d", it steps through lines of text and screen materials on timers, and once id reaches 2
 * it lifts the two answer objects. GetChoose, called from outside, sets the answer and clears
 * lineShown, so the next Update shows the reply line. The screen then darkens, the matching ending
 * object is shown, and a later key press reloads scene 0.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Playables;

public class TeEndTVSKR : MonoBehaviour
{
    [SerializeField] bool TVStart;
    [SerializeField] Material[] materials;
    [SerializeField] TextMeshProUGUI Text;
    [SerializeField] float[] Timing;
    [SerializeField] string[] BaseChoose; 
    [SerializeField] MeshRenderer TV;
    [SerializeField] Transform YESTE, NOTR;
    [SerializeField] GameObject YESend, NOend;
    ScreenDarker darker;
    SpundManager _spundManager;
    Vector3 RED;
    Vector3 GREEN;
    [SerializeField] int id = 0;
    public float tim;
    /// <summary>
    /// Latch so each line's text and timer are set once; cleared when id advances or when GetChoose
    /// runs.
    /// </summary>
    bool lineShown;
    [SerializeField] string choose;
    float endKeyDelay;
    bool End;

    void Start()
    {
        darker = FindAnyObjectByType<ScreenDarker>();
        _spundManager = FindAnyObjectByType<SpundManager>();
        // Targets sit 2 units above each object's starting position; the objects move toward them
        // at 2 units per second.
        GREEN = YESTE.transform.position + Vector3.up * 2;
        RED = NOTR.transform.position + Vector3.up * 2;
        endKeyDelay = 3;
        
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs every frame, so tim is already negative before the first step; the
        // lineShown latch resets it to Timing[id] before it is tested.
        tim -= Time.deltaTime;
        if (TVStart)
        {
            if(choose == "d")
            {
                // Indexed by id like Timing and BaseChoose, so materials needs at least as many
                // entries as Timing.
                TV.material = materials[id];
                if (!lineShown)
                {
                    Text.text = BaseChoose[id];
                    tim = Timing[id];
                    lineShown = true;
                }
                // The last line stays until a choice is made.
                if (tim < 0 && id < Timing.Length - 1)
                {
                    id += 1;
                    lineShown = false;
                }
            }
        }
        // Checked outside the TVStart block, so the objects keep rising for as long as id stays 2.
        if(id == 2)
        {
            YESTE.position = Vector3.MoveTowards(YESTE.position, GREEN, 2 * Time.deltaTime);
            NOTR.position = Vector3.MoveTowards(NOTR.position, RED, 2 * Time.deltaTime);
        }
        if (choose == "YES")
        {
            // Both replies use the last material.
            TV.material = materials[materials.Length - 1];
            if (!lineShown)
            {
                Text.text = "Чудесно. Вы свободны";
                tim = 6f;
                lineShown = true;
            }
            if (tim < 0)
            {
                // Set every frame once the 6-second reply timer runs out; the ending appears only
                // after darker reports IsReady.
                darker.mode = true;
                if (darker.IsReady)
                {
                    YESend.SetActive(true);
                    End = true;
                }
            }

        }
        else if (choose == "NO")
        {
            TV.material = materials[materials.Length - 1];
            if (!lineShown)
            {
                Text.text = "Это просто формальность. Можете убираться с этой планеты";
                tim = 6f;
                lineShown = true;
            }
            if (tim < 0)
            {
                darker.mode = true;
                if (darker.IsReady)
                {
                    NOend.SetActive(true);
                    End = true;
                }
            }
        }
        if (End)
        {
            // endKeyDelay starts at 3, so any key is ignored for the first 3 seconds after the
            // ending image appears.
            if (Input.anyKey && endKeyDelay < 0)
            {
                SceneManager.LoadScene(0);
            }
            endKeyDelay -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Clearing lineShown makes the next Update set the reply text and its 6-second timer.
    /// </summary>
    public void GetChoose(string answer) 
    { 
        choose = answer;
        lineShown =false;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 6) 
        {
            TVStart = true;
            _spundManager.ModeChn(false);
        }
    }
}
