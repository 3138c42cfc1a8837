/*
 * Makes a slime look wobbly by teleporting each visible child to a random local offset at a fixed
 * interval. Start gathers the parts, falling back to all children when none has a renderer, then
 * scatters them once. RemoveRandomPart shrinks the body one part per call. Die clears every part
 * and hands the body to physics.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterSlimeVizualizes : MonoBehaviour
{
    [SerializeField] private float updateInterval = 0.2f;
    [SerializeField] private float jitterRange = 1f;

    public List<Transform> parts = new List<Transform>();
    private Rigidbody rb;
    private float timer;

    private void Start()
    {
        // Собираем только дочерние объекты, у которых есть MeshRenderer или SkinnedMeshRenderer
        foreach (Transform child in transform)
        {
            if (child.TryGetComponent(out MeshRenderer mr) || child.TryGetComponent(out SkinnedMeshRenderer smr))
            {
                parts.Add(child);
            }
        }

        // Если не найдены — на всякий случай добавим всех дочерних
        if (parts.Count == 0)
        {
            Debug.LogWarning("Не найдено дочерних объектов с MeshRenderer/SkinnedMeshRenderer. Будут взяты все дочерние.");
            foreach (Transform child in transform)
            {
                parts.Add(child);
            }
        }
        // Scaling per instance desynchronises slimes: an interval of 0.2 becomes 0.12 to 0.22
        // seconds, and a jitter of 1 becomes 0.6 to 1.6.
        updateInterval = updateInterval * Random.Range(0.6f,1.1f);
        jitterRange = jitterRange * Random.Range(0.6f, 1.6f);
        rb = transform.GetComponent<Rigidbody>();

        RandomizePositions();
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer >= updateInterval)
        {
            timer = 0f;
            RandomizePositions();
        }
    }

    private void RandomizePositions()
    {
        foreach (Transform part in parts)
        {
            Vector3 jitter = new Vector3(
                Random.Range(-jitterRange, jitterRange),
                Random.Range(-jitterRange, jitterRange),
                Random.Range(-jitterRange, jitterRange)
            );
            // Offsets replace the previous position rather than adding to it, so parts stay within
            // a cube of half-size jitterRange around the parent's origin.
            part.localPosition = jitter;
        }
    }

    // Вызывается при получении урона — удаляет последнюю часть
    public void RemoveRandomPart()
    {
        if (parts.Count == 0)
            return;

        int index = parts.Count-1;
        Transform partToRemove = parts[index];
        parts.RemoveAt(index); // убираем из списка
        // The entry leaves the list first, so RandomizePositions never touches a part that is
        // queued for destruction.
        Destroy(partToRemove.gameObject);
    }

    // Вызывается при смерти — удаляет все части
    public void Die()
    {
        transform.SetParent(null);
        // Iterating from the end keeps the lower indices valid while entries are removed.
        for (int i = parts.Count - 1; i >= 0; i--)
        {
            Transform part = parts[i];
            parts.RemoveAt(i);
            Destroy(part.gameObject);
        }
        // Needs a Rigidbody on this object. Turning kinematic off lets the detached body fall, and
        // disabling the component stops the jitter.
        rb.isKinematic = false;
        enabled = false;
    }
}
