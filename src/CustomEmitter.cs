/*
 * Repeatedly flies a hidden-then-shown clone of ObjectToEmit from this transform's start point
 * toward Target while growing it. Start makes the clone and the burst effect once, both inactive,
 * and schedules StartMove after a random 0 to 3 second delay. StartMove parents the clone, zeroes
 * this transform's scale and turns on movement for Update. Trigger hides the clone, shows the
 * burst where it is, restores the start position and scale and schedules the next StartMove.
 */
using UnityEngine;

public class CustomEmitter : MonoBehaviour {
    public GameObject ObjectToEmit;
    public float Speed;
    public Vector3 torque;
    public float EmitDelay;
    public float LoopDelay;
    public bool UseRate;
    public Transform Target;
    public GameObject fx;


    bool used;
    /// <summary>
    /// Growth per second for every scale axis used by Update.
    /// </summary>
    float time =2f;
    Vector3 scale = Vector3.zero;
    bool isStarted;
    Vector3 startPosition;
    Vector3 startScale;
    GameObject go;
    GameObject fxInstance;
    Transform selfTransform;
    void Start () {
        EmitDelay = Random.Range(0f, 3f);

        selfTransform = gameObject.transform;
        startPosition = selfTransform.position;
        startScale = selfTransform.localScale;
        // The clone and the burst are made once here and reused on every loop.
        go = (GameObject)Instantiate(ObjectToEmit, selfTransform.position, Quaternion.Euler(new Vector3(-90, 180, 0)));
        go.SetActive(false);
        fxInstance = (GameObject)Instantiate(fx, gameObject.transform.position, new Quaternion());
        fxInstance.SetActive(false);
        Invoke("StartMove", EmitDelay);
	}
    /// <summary>
    /// Once set, Trigger only hides the clone and shows the burst, and any StartMove already
    /// scheduled does nothing.
    /// </summary>
    bool stop;
    void StartMove()
    {
        if(!stop)
        {
            fxInstance.SetActive(false);
            isStarted = true;
            go.transform.parent = selfTransform;
            // Growth starts from zero scale, and the child clone scales with this transform.
            selfTransform.localScale = scale;
            go.SetActive(true);
        }
    }

    void Update()
    {
        if (!isStarted) return;
        selfTransform.position = Vector3.MoveTowards(selfTransform.position, Target.position, Speed * Time.deltaTime);
        // With time at 2, the scale goes from zero to (1,1,1) in half a second.
        selfTransform.localScale += Vector3.one * Time.deltaTime * time;
    }

    public void Trigger()
    {
        go.SetActive(false);
        fxInstance.transform.position = selfTransform.position;
        fxInstance.SetActive(true);
        if(!stop)
        {
            isStarted = false;
            Reset();
            WaitForLoop();
        }
    }

    void WaitForLoop()
    {
        selfTransform.position = startPosition;
        selfTransform.localScale = startScale;
        EmitDelay = Random.Range(0f, 3f);
        if (!stop) Invoke("StartMove", EmitDelay);
    }

    void Reset()
    {
        selfTransform.position = startPosition;
        selfTransform.localScale = startScale;
    }

    public void Stop()
    {
        stop = true;
    }
}
