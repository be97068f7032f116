/*
 * One playing sound, made by AudioManager.Play. Sound is record-only here, so it counts as playing
 * for its item's length in real time, then removes itself; Stop ends it at once.
 */
using UnityEngine;

public class AudioObject : MonoBehaviour
{
    public AudioItem audioItem;
    public float endTime;

    public bool IsPlaying
    {
        get { return Time.realtimeSinceStartup < endTime; }
    }

    void Update()
    {
        if (!IsPlaying)
        {
            Destroy(gameObject);
        }
    }

    public void Stop()
    {
        endTime = 0f;
        Destroy(gameObject);
    }
}
