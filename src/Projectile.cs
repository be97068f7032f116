/*
 * Base class for pooled throwables: Awake starts each one hidden and kinematic, Show snaps it to
 * its holder transform, Shoot unparents it and turns physics on, and Hide returns it to the
 * inactive pool. A hidden ball is one whose GameObject is inactive, which is how the bag finds a
 * free one. Subclasses call base.Shoot first and then add their own force.
 */
using UnityEngine;

[AdvancedInspector]
public abstract class Projectile : CachedMonoBehaviour {
    public enum AnimationType
    {
        Throw,
        ThrowFootball,
        Kick,
        ThrowFrisbee,
    }

    [Inspect]
    public float rateOfFire = 1f;

    [Inspect]
    public float timeToLive = 5;

    [Inspect]
    public float speed = 1;

    [Inspect]
    public float angle = 30;

    [Inspect]
    public int bounceNumber = 5;

    [Inspect]
    [AllowSceneObject]
    public Renderer[] rendererObject;

    [Inspect] 
    [AllowSceneObject]
    public ParticleSystem[] particle;

    [Inspect]
    [AllowSceneObject] 
    public GameObject interactiveFX;

    [Inspect]
    [AllowSceneObject]
    public GameObject tokenMagnet;

    [Inspect]
    public bool isEnergy;

    [Inspect]
    public bool hideOnImpact = true;

    [Inspect]
    public Projectile.AnimationType animation;

    [Inspect]
    public AudioItem shootSound;

    private Vector3 hitPos;
    private Transform parent;
    private Transform collisionTrans;
    private int currentBounceNumber;

    protected Projectile() { }

    /// <summary>
    /// Hidden from the start, so pooled copies stay inactive until they are shot.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.rigidbody.isKinematic = true;
        this.interactiveFX.SetActive(false);
        this.Hide();
    }

    public void SetParent(Transform parent)
    {
        this.parent = parent;
    }

    /// <summary>
    /// Places and parents the ball at the transform given by SetParent, which must be called first,
    /// and resets the bounce count.
    /// </summary>
    public void Show(Vector3 position)
    {
        gameObject.SetActive(true);
        this.transform.parent = this.parent;
        this.transform.localPosition = position;

        for(int i=0; i < this.rendererObject.Length; ++i){
            this.rendererObject[i].enabled = true;
        }
        this.interactiveFX.SetActive(false);
        this.currentBounceNumber = 0;
    }

    public void Hide()
    {
        // Cancels any pending timed Hide so it cannot hide this ball later, after it has been
        // reused.
        if (IsInvoking("Hide"))
        {
            CancelInvoke("Hide");
        }
        gameObject.SetActive(false);
        this.collider.enabled = false;
        this.rigidbody.isKinematic = true;
        for (int i = 0; i < this.rendererObject.Length; ++i)
        {
            this.rendererObject[i].enabled = false;
        }
        for (int i = 0; i < this.particle.Length; ++i)
        {
            this.particle[i].gameObject.SetActive(false);
        }
    }

    public virtual void Shoot(Vector3 target)
    {
        // Scheduled first so the ball always expires even if no collision ever hides it.
        if (timeToLive > 0)
        {
            Invoke("Hide", timeToLive);
        }
        gameObject.SetActive(true);
        this.collider.enabled = true;
        this.rigidbody.isKinematic = false;
        // Unparenting keeps the ball's flight independent of the holder's movement.
        this.transform.parent = null;
        for (int i = 0; i < this.particle.Length; ++i)
        {
            this.particle[i].Clear();
            this.particle[i].gameObject.SetActive(true);
        }
        // Velocity is zeroed so the subclass force starts from rest.
        this.rigidbody.velocity = Vector3.zero;
        if(this.shootSound){
            AudioManager.Play(this.shootSound, this.transform.position);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Every GPI component on the other collider is hit; trigger contacts do not count as
        // bounces.
        GPI[] components = collider.GetComponents<GPI>();

        for (int i = 0; i < components.Length; ++i)
        {
            components[i].Hit(this, 0);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        GPI[] components = collision.gameObject.GetComponents<GPI>();

        for (int i = 0; i < components.Length; ++i)
        {
            components[i].Hit(this, 0);
        }

        //Bounce the projectile a few times
        this.currentBounceNumber++;
        // Because this compares with >=, a bounceNumber of 0 or 1 hides the ball on its first
        // collision.
        if (this.currentBounceNumber >= this.bounceNumber)
        {
            this.Hide();
        }
    }
}
