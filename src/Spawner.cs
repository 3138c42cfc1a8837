/*
 * Spawns enemy waves every createTimer seconds, but only after WaitDestroy is gone. It mirrors the
 * Health of this object's BaseAI into a text label. When that health drops below zero, it pushes
 * the timers far out and optionally loads SceneOpen. Start picks a mode from the assigned prefabs:
 * 0 for base only, 1 for flying only, 2 for both.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Spawner : MonoBehaviour
{
    [SerializeField] private GameObject BaseEnemy;
    [SerializeField] private GameObject FlyEnemy;
    [SerializeField] private Transform CreatePosBase;
    [SerializeField] private Transform CreatePosFly;
    [SerializeField] private float createTimer;
    [SerializeField] private Vector2 CreateBarer;
    [SerializeField] private int SceneOpen = -1;
    [SerializeField] private TextMeshProUGUI HealtTXT;
    [SerializeField] private GameObject WaitDestroy;
    private BaseAI AI;
    private float waveTimer;
    private bool StartSpawn;
    int mode;
    private void Start()
    {
        AI = GetComponent<BaseAI>();
        waveTimer = createTimer;
        // When both prefabs are missing, only the warning is logged and mode keeps its default of
        // 0.
        if (BaseEnemy == null && FlyEnemy != null)
        {
            mode = 1;
        }
        else if (BaseEnemy != null && FlyEnemy == null)
        {
            mode = 0;
        }
        else if(BaseEnemy!= null && FlyEnemy != null)
        {
            mode = 2;
        }else if (BaseEnemy == null && FlyEnemy == null)
        {
            Debug.LogWarning("ueba");
        }
    }

    private void Update()
    {
        if (AI.Health <= 0)
        {
            HealtTXT.text = "[ (# _ #) ]";
        }
        else
        {
            HealtTXT.text = AI.Health.ToString();
        }
        // Both timers are pushed far out so that no further waves come, even when no scene is
        // loaded.
        if (AI.Health < 0)
        {
            waveTimer = 100000000;
            createTimer = 9999999;
            if (SceneOpen != -1)
            {
                SceneManager.LoadScene(SceneOpen);
            }
        }
        // This also counts a destroyed object, since Unity treats it as null. Once set, spawning
        // stays enabled.
        if (WaitDestroy == null)
        {
            StartSpawn = true;
        }

        waveTimer-= Time.deltaTime;
        if (waveTimer < 0 && StartSpawn)
        {
            // Random.Range returns a float here, and the cast truncates it. A range of (2, 5)
            // yields 2, 3 or 4, and 5 only on an exact maximum. In mode 2, each count spawns one
            // of each enemy.
            int spawnCount = (int)Random.Range(CreateBarer.x,CreateBarer.y);
            for (int i = 0; i < spawnCount; i++)
            {
                if (mode == 0)
                {
                    Instantiate(BaseEnemy, CreatePosBase.position, Quaternion.identity);
                } else if (mode == 1)
                {
                    Instantiate(FlyEnemy, CreatePosFly.position, Quaternion.identity);
                } else if (mode == 2)
                {
                    Instantiate(BaseEnemy, CreatePosBase.position, Quaternion.identity);
                    Instantiate(FlyEnemy, CreatePosFly.position, Quaternion.identity);
                }
            }
            waveTimer = createTimer;
        }
    }
}
