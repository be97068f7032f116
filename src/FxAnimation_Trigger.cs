/*
 * Spawns and drives a character visual's particle, trail and sound effects. Once the player and
 * its visual exist, a coroutine replaces each assigned prefab field with an instance tied to a rig
 * bone, so from then on the fields point at scene objects that get moved and replayed. Update
 * polls the player's state machine every frame to toggle boost, run-trail, air and trail effects,
 * while the public methods fire one-shot effects and sounds. Death and revive events start and
 * stop the death effects.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class FxAnimation_Trigger : MonoBehaviour
{

    /// <summary>
    /// Rig bones of this object; assigned only in InstantiateAllFx, so it stays null until the
    /// delayed spawn has run.
    /// </summary>
    private VisualRigExposer visualRigExposer;

    /// <summary>
    /// Set when the comet activation sound plays, limiting it to once per boost; cleared by
    /// StopCometFx, which can be run by the other visual's component.
    /// </summary>
    private bool cometStarted = false;

    /// <summary>
    /// Value written to the camera overlay's _Opacity, kept in 0..1 and moved by 2 per second, so a
    /// full fade takes half a second.
    /// </summary>
    private float cameraLineOpacity = 0;

    private SuperAction GoalFxPosition = null; 

    public GameObject FXCameraBoost = null;

    /// <summary>
    /// Static, so every instance of this component shares one camera overlay; the first to spawn
    /// creates it and the others skip creation.
    /// </summary>
    private static GameObject FXCameraBoostInstance = null; 

    public GameObject FXFootPrintL = null;
    public GameObject FXFootPrintR = null;
    public GameObject FXLanding = null;
    public GameObject FXGroundslam = null;
    public GameObject FXTranformation = null;
    public GameObject FXPowerUp = null;
    public GameObject FXPowerDown = null;
    public GameObject ShazamModel = null;
    public GameObject FXCometBoost = null;
    public GameObject FXRunTrail = null;
    public ParticleSystem FXRunTrailSystem = null;

    public GameObject FXDashLeftStart = null;
    public GameObject FXDashRightStart = null;
    public GameObject FXDashTrail = null;

    public GameObject FXJump = null;
    public GameObject FXInAir = null;

    public GameObject FXTronTrail = null;
    

    public GameObject HitFX = null;

    public GameObject FX_Shoked = null;
    public GameObject FX_SlideDeath = null;
    public GameObject FX_FallDeath = null;
    public GameObject FX_BombDeath = null;
    public GameObject FX_WallDeath = null;

    public AudioItem SoundFootStep = null;
    public AudioItem SoundStumbleStep = null;
    public AudioItem SoundFlip = null;
    public AudioItem SoundJump = null;
    public AudioItem SoundLand = null;
    public AudioItem SoundDash = null;
    public AudioItem SoundSlam = null;
    public AudioItem SoundPowerUp = null;
    public AudioItem SoundPowerDown = null;
    public AudioItem SoundDeathFall = null;
    public AudioItem SoundDeathShocked = null;
    public AudioItem SoundDeathWall = null;
    public AudioItem SoundDeathWater = null;
    public AudioItem SoundSlide = null;
    public AudioItem SoundCometActivate = null;
    public AudioItem SoundCometAtmosphere = null;
    public AudioItem SoundHit = null;

    public Projector Shadow = null;

    /// <summary>
    /// Children of the effect given to ChangeFxChildrenState, found on its first call and reused on
    /// later calls; only FXInAir is passed to it here.
    /// </summary>
    TrailRenderer[] trails;
    ParticleSystem[] systems;

    /// <summary>
    /// Lets Play and Pause run only on a change of run state; it starts false, so the first frame
    /// outside the run state pauses the trail.
    /// </summary>
    private bool runTrailPaused = false;

    void Start()
    {
        cometStarted = false;
        SwitchVisual();
        // Death and revive handlers attach only if the player exists at Start, while the effects
        // themselves wait for the player in a coroutine.
        if (Player.Instance) {
            Player.Instance.OnDeath += PlayerDeath;
            Player.Instance.OnRevive += PlayerRevive;
        }
    }

    void SwitchVisual()
    {
        StartCoroutine(WaitForPlayer());
    }

    /// <summary>
    /// Death effects are reparented to the head bone at its origin with identity world rotation
    /// before playing; the explosion one sits 0.25 units above the head, and water deaths play
    /// nothing here.
    /// </summary>
    void PlayerDeath(DeathType e)
    {
        switch (e)
        {
            case DeathType.Shocked:
                // The shock effect is an object toggled on at the visual's position rather than a
                // replayed particle system.
                if (FX_Shoked)
                {
                    FX_Shoked.transform.position = Player.Instance.Visual.transform.position;
                    FX_Shoked.SetActive(true);
                }
                else
                {
                    CreateGameObject(ref FX_Shoked, null, Vector3.zero, Vector3.zero);
                }
                break;
            case DeathType.Slide:
                if (FX_SlideDeath)
                {
                    FX_SlideDeath.transform.parent = visualRigExposer.Head;
                    FX_SlideDeath.transform.localPosition = Vector3.zero;
                    FX_SlideDeath.transform.rotation = Quaternion.identity;
                    FX_SlideDeath.particleSystem.Play();
                }
                break;
            case DeathType.Fall:
                if (FX_FallDeath)
                {
                    FX_FallDeath.transform.parent = visualRigExposer.Head;
                    FX_FallDeath.transform.localPosition = Vector3.zero;
                    FX_FallDeath.transform.rotation = Quaternion.identity;
                    FX_FallDeath.particleSystem.Play();
                }
                break;
            case DeathType.Wall:
                if (FX_WallDeath)
                {
                    FX_WallDeath.transform.parent = visualRigExposer.Head;
                    FX_WallDeath.transform.localPosition = Vector3.zero;
                    FX_WallDeath.transform.rotation = Quaternion.identity;
                    FX_WallDeath.particleSystem.Play();
                }
                break;
            case DeathType.Water:
                break;
            case DeathType.Explosion:
                if (FX_BombDeath)
                {
                    FX_BombDeath.transform.parent = visualRigExposer.Head;
                    FX_BombDeath.transform.localPosition = Vector3.up * 0.25f;
                    FX_BombDeath.transform.rotation = Quaternion.identity;
                    FX_BombDeath.particleSystem.Play();
                }
                break;
        }
    }

    /// <summary>
    /// Hides the shock object and stops the four other death particle systems started by
    /// PlayerDeath.
    /// </summary>
    void PlayerRevive()
    {
        if (FX_Shoked) FX_Shoked.SetActive(false);
        if (FX_SlideDeath) FX_SlideDeath.particleSystem.Stop();
        if (FX_FallDeath) FX_FallDeath.particleSystem.Stop();
        if (FX_WallDeath) FX_WallDeath.particleSystem.Stop();
        if (FX_BombDeath) FX_BombDeath.particleSystem.Stop();
    }

    IEnumerator WaitForPlayer()
    {
        // Checks once per frame until the player singleton and its visual both exist, then waits
        // another 0.2 seconds before spawning.
        while (Player.Instance == null || Player.Instance.Visual == null)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

        InstantiateAllFx();
    }

    /// <summary>
    /// Each CreateGameObject call swaps a field's prefab for its instance, so this runs once per
    /// component; running it again would clone the instances.
    /// </summary>
    void InstantiateAllFx()
    {
        visualRigExposer = GetComponent<VisualRigExposer>();

        // Root-parented effects follow the whole character and pelvis ones the body; null-parent
        // effects stay in world space and are placed again at each use.
        CreateGameObject(ref FXGroundslam, visualRigExposer.Root, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXRunTrail, visualRigExposer.Root, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXLanding, visualRigExposer.Root, new Vector3(0, 0.4f, 2.65f), new Vector3(-90f, 0, 0f));
        CreateGameObject(ref FXDashLeftStart, visualRigExposer.Root, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXDashRightStart, visualRigExposer.Root, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXDashTrail, visualRigExposer.Pelvis, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXJump, visualRigExposer.Pelvis, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXInAir, visualRigExposer.Pelvis, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXFootPrintL, null, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXFootPrintR, null, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FXCometBoost, visualRigExposer.Pelvis, Vector3.zero, Vector3.zero);
        CreateGameObject(ref HitFX, null, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FX_Shoked, null, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FX_SlideDeath, visualRigExposer.Head, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FX_FallDeath, visualRigExposer.Head, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FX_BombDeath, visualRigExposer.Root, Vector3.zero, Vector3.zero);
        CreateGameObject(ref FX_WallDeath, visualRigExposer.Head, Vector3.zero, Vector3.zero);

        // Lets the jump effect be hidden on landing; removed again in OnDestroy.
        if (Player.Instance) Player.Instance.OnTouchGround += StopJumpFX;

        if (FXRunTrail)
        {
            FXRunTrailSystem = FXRunTrail.GetComponent<ParticleSystem>();
        }

        if (Shadow)
        {
            // The shadow projector starts one unit above the root along its up axis, aims down
            // that axis with the root's forward as its up vector, and then follows the root.
            GameObject tempShadow = (GameObject)Instantiate(Shadow.gameObject, visualRigExposer.Root.position + visualRigExposer.Root.up, Quaternion.LookRotation(-visualRigExposer.Root.up, visualRigExposer.Root.forward));
            tempShadow.transform.parent = visualRigExposer.Root;
        }

        // Built once for all instances, two units in front of the camera and parented to it so it
        // stays in view.
        if (FXCameraBoost && !FXCameraBoostInstance)
        {
            Transform cameraTransform = Player.Instance.cameraBehaviour.gameObject.transform;
            FXCameraBoostInstance = (GameObject) Instantiate(FXCameraBoost
                ,cameraTransform.position + cameraTransform.forward * 2
                ,cameraTransform.rotation);
            FXCameraBoostInstance.transform.parent = cameraTransform;
        }

    }

    /// <summary>
    /// Removing a handler that was never attached, such as OnTouchGround when spawning never ran,
    /// has no effect on a C# event.
    /// </summary>
    void OnDestroy()
    {
        if (Player.Instance)
        {
            Player.Instance.OnTouchGround -= StopJumpFX;
            Player.Instance.OnDeath -= PlayerDeath;
            Player.Instance.OnRevive -= PlayerRevive;
        }
    }

    void StopJumpFX(object sender, Collider value)
    {
        if (FXJump)
            FXJump.renderer.enabled = false;
    }

    /// <summary>
    /// Replaces Fx through ref with a clone, so the caller's field ends up holding the instance.
    /// With a parent, the clone takes Euler as its world rotation before parenting and PosOffSet as
    /// its offset from the parent: FXLanding ends 0.4 up and 2.65 forward of the root, tilted -90
    /// on x. Without a parent, localPosition is the world position, so PosOffSet replaces the
    /// player position given to Instantiate.
    /// </summary>
    void CreateGameObject(ref GameObject Fx, Transform parent, Vector3 PosOffSet, Vector3 Euler)
    {
        if (!Fx || !Player.Instance)
        {
            UDebug.Log("Player or FX null");
            return;
        }

        if (parent != null)
        {
            Fx = (GameObject)Instantiate(Fx, parent.position, Player.Instance.transform.rotation);
            Fx.transform.eulerAngles = Euler;
            Fx.transform.parent = parent;
            Fx.transform.localPosition = PosOffSet;
        }
        else
        {
            Fx = (GameObject)Instantiate(Fx, Player.Instance.transform.position, Player.Instance.transform.rotation);
            Fx.transform.eulerAngles = Euler;
            Fx.transform.localPosition = PosOffSet;
        }
    }

    /// <summary>
    /// Turns the trails and particle systems under FX on or off. Because this runs every frame,
    /// systems already playing are skipped when turning on; otherwise Simulate with restart would
    /// reset them each frame. A stopped system is reset by Simulate before Play.
    /// </summary>
    void ChangeFxChildrenState(ref GameObject FX, bool change)
    {
        if (trails == null)
            trails = FX.GetComponentsInChildren<TrailRenderer>();
        if (systems == null)
            systems = FX.GetComponentsInChildren<ParticleSystem>();


        if (FX)
        {
            for (int i = 0; i < trails.Length; i++)
                trails[i].enabled = change;
            for (int i = 0; i < systems.Length; i++)
            {
                if (change)
                {
                    if (systems[i].isPlaying)
                        continue;
                    systems[i].Simulate(0, true, true);
                    systems[i].Play(true);
                }

                else
                    systems[i].Stop(true);
            }
        }
    }

    /// <summary>
    /// Does nothing until the player exists; each helper reads the player's state machine, so
    /// effects follow state changes on the next frame.
    /// </summary>
    void Update()
    {
        if (Player.Instance == null)
            return;

        UpdateBoostFx();
       
        UpdateRunTrailFx();

        UpdateAirFx();

        UpdateTronTrail();
    }

    private void UpdateAirFx()
    {
        if ( FXInAir ){
            // Air effects run in the jump or fall state and stop in any other.
            if (Player.Instance.Machine.IsInState(typeof(PlayerJumpState))
                || Player.Instance.Machine.IsInState(typeof(PlayerFallState))){
                ChangeFxChildrenState(ref FXInAir, true);
            }else{
                ChangeFxChildrenState(ref FXInAir, false);
            }
        }
    }

    private void UpdateRunTrailFx()
    {
        if (FXRunTrail && FXRunTrailSystem)
        {
            if ( Player.Instance.Machine.IsInState(typeof(PlayerRunState)) )
            {
                if ( runTrailPaused )
                {
                    runTrailPaused = false;
                    FXRunTrailSystem.Play(true);
                }
            }else if ( !runTrailPaused )
            {
                runTrailPaused = true;
                FXRunTrailSystem.Pause(true);
            }
        }
    }

    /// <summary>
    /// Boost visuals stay on while the player is alive and either boosted or power jumping, except
    /// during power-up or power-down; as this runs every frame, StartBoostFx or StopBoostFx is
    /// called every frame.
    /// </summary>
    private void UpdateBoostFx()
    {
        if ( Player.Instance.Alive && (Player.Instance.Boosted 
            || Player.Instance.Machine.IsInState(typeof(PlayerPowerJumpState))) 
            && !Player.Instance.Machine.IsInState(typeof(PlayerPowerDownState)) 
            && !Player.Instance.Machine.IsInState(typeof(PlayerPowerUpState))){
            StartBoostFx();
        }else{
            StopBoostFx();
        }
    }

    /// <summary>
    /// During a dash the trail is detached so it stays behind in world space; afterwards a null
    /// parent marks that it must be cleared and reattached. Nothing changes while dead or not
    /// running.
    /// </summary>
    private void UpdateTronTrail()
    {
        if (!FXTronTrail || !Player.Instance.Alive || !Player.Instance.Running)
            return;

        if (Player.Instance.Machine.IsInState(typeof(PlayerDashState)))
        {
            FXTronTrail.transform.parent = null;
        }
        else if (FXTronTrail.transform.parent == null)
        {
            WeaponTrail script = FXTronTrail.GetComponent<WeaponTrail>();
            if (script)
            {
                script.ClearTrail();
            }
            FXTronTrail.transform.parent = transform;
        }
    }

    /// <summary>
    /// Raises the overlay opacity up to 1: at 60 frames per second it gains about 0.033 per frame
    /// and reaches 1 after 30 frames from 0. A next state of power-up or power-down forces it to 0.
    /// </summary>
    public void StartBoostFx()
    {
        StartCometFx();
        if ( FXCameraBoostInstance )
        {
            FXCameraBoostInstance.renderer.enabled = true;
            cameraLineOpacity += Time.deltaTime*2;
            if ( Player.Instance.Machine.NextState is PlayerPowerUpState || Player.Instance.Machine.NextState is PlayerPowerDownState)
            {
                cameraLineOpacity = 0;
            }else if ( cameraLineOpacity >= 1 ){
                cameraLineOpacity = 1;
            }
            FXCameraBoostInstance.renderer.material.SetFloat("_Opacity", cameraLineOpacity);
        }
    }

    /// <summary>
    /// Hides the overlay and lowers the opacity toward 0 at the StartBoostFx rate, forcing 0 before
    /// a power transition.
    /// </summary>
    public void StopBoostFx()
    {
        StopCometFx();
        if ( FXCameraBoostInstance )
        {
            FXCameraBoostInstance.renderer.enabled = false;
            cameraLineOpacity -= Time.deltaTime*2;

            if ( Player.Instance.Machine.NextState is PlayerPowerUpState || Player.Instance.Machine.NextState is PlayerPowerDownState){
                cameraLineOpacity = 0;
            }else if ( cameraLineOpacity <= 0 ){
                cameraLineOpacity = 0;
            }
            FXCameraBoostInstance.renderer.material.SetFloat("_Opacity", cameraLineOpacity);
        }
    }

    /// <summary>
    /// Moves the one left footprint instance 0.1 units above the left foot along the visual's up
    /// axis and restarts it; the rig check skips this until instances exist. The step sound plays
    /// either way.
    /// </summary>
    public void FootstepLeft()
    {
        if (FXFootPrintL && visualRigExposer)
        {
            FXFootPrintL.transform.position = visualRigExposer.LeftFoot.position + Player.Instance.Visual.transform.up * 0.1f;
            FXFootPrintL.transform.rotation = Player.Instance.Visual.transform.rotation;
            FXFootPrintL.particleSystem.Simulate(0, true, true);
            FXFootPrintL.particleSystem.Play(true);
        }

        if (SoundFootStep)
            AudioManager.Play(SoundFootStep, transform.position);

    }

    /// <summary>
    /// Same as FootstepLeft for the right foot; both feet share one sound.
    /// </summary>
    public void FootstepRight()
    {
        if (FXFootPrintR && visualRigExposer)
        {
            FXFootPrintR.transform.position = visualRigExposer.RightFoot.position + Player.Instance.Visual.transform.up * 0.1f;
            FXFootPrintR.transform.rotation = Player.Instance.Visual.transform.rotation;
            FXFootPrintR.particleSystem.Simulate(0, true, true);
            FXFootPrintR.particleSystem.Play(true);
        }

        if (SoundFootStep)
            AudioManager.Play(SoundFootStep, transform.position);
    }

    public void StumblestepRight()
    {
        if (SoundStumbleStep)
            AudioManager.Play(SoundStumbleStep, transform.position);
    }

    public void StumblestepLeft()
    {
        if (SoundStumbleStep)
            AudioManager.Play(SoundStumbleStep, transform.position);
    }

    /// <summary>
    /// Plays the landing particles and every Animation found under the landing effect.
    /// </summary>
    public void LandingFX()
    {
        if (FXLanding)
        {
            FXLanding.particleSystem.Play(true);
            PlayAnimRecursivly(FXLanding.transform);
        }

        if (SoundLand)
            AudioManager.Play(SoundLand, transform.position);
    }

    /// <summary>
    /// The slam effect is restarted only when idle, moved onto the visual and parented to it. A
    /// missing slam effect pauses the editor through Debug.Break. The sound is picked by name from
    /// whether the player is powered.
    /// </summary>
    public void GroundslamFX()
    {
        if (FXGroundslam)
        {
            if (!FXGroundslam.particleSystem.isPlaying)
            {
                FXGroundslam.transform.position = Player.Instance.Visual.transform.position;
                FXGroundslam.transform.parent = Player.Instance.Visual.transform;
                FXGroundslam.particleSystem.Play(true);
                PlayAnimRecursivly(FXGroundslam.transform);
            }
            if (LightFX.lightFX)
            {
                LightFX.lightFX.flash(transform, Vector3.zero, 4, Color.green, 10, 0.8f);
            }
        }
        else
        {
            Debug.Break();
        }

        if (Player.Instance.Powered)
        {
            AudioManager.Play("Slam_P", transform.position);
        }
        else
        {
            AudioManager.Play("Slam_N", transform.position);
        }
    }

    /// <summary>
    /// Goes depth-first over all descendants of t, but not t itself, playing each Animation found.
    /// </summary>
    public void PlayAnimRecursivly(Transform t)
    {
        foreach (Transform tChild in t)
        {
            if (tChild.animation != null)
            {
                tChild.animation.Play();
            }
            PlayAnimRecursivly(tChild);
        }
    }

    public void TranformationFX()
    {
        if (FXTranformation)
        {
            FXTranformation.SetActive(true);
        }
    }

    public void StopDashFx()
    {
        if (FXDashTrail)
        {
            FXDashTrail.SetActive(false);
        }
    }

    /// <summary>
    /// Only the effect for the given side is moved to the player and played, and any direction
    /// other than Left uses the right one. The dash trail stays on until StopDashFx.
    /// </summary>
    public void DashFx(PlayerDirection dir)
    {
        if (FXDashLeftStart && FXDashRightStart && Player.Instance)
        {
            if (dir == PlayerDirection.Left)
            {
                FXDashLeftStart.transform.position = Player.Instance.transform.position;
                FXDashLeftStart.transform.rotation = Player.Instance.transform.rotation;
                FXDashLeftStart.particleSystem.Play(true);
            }
            else
            {
                FXDashRightStart.transform.position = Player.Instance.transform.position;
                FXDashRightStart.transform.rotation = Player.Instance.transform.rotation;
                FXDashRightStart.particleSystem.Play(true);

            }
        }

        if (FXDashTrail)
        {
            FXDashTrail.SetActive(true);
        }

        if (SoundDash)
            AudioManager.Play(SoundDash, transform.position);

    }

    /// <summary>
    /// Shows the jump renderer, which StopJumpFX hides again when the player touches ground.
    /// </summary>
    public void JumpFx()
    {
        if (FXJump)
        {
            FXJump.renderer.enabled = true;
            if (FXJump.particleSystem)
                FXJump.particleSystem.Play(true);
        }

        if (SoundJump)
            AudioManager.Play(SoundJump, transform.position);
    }

    /// <summary>
    /// Power-up and power-down spawn a new copy on each call at this object's position, unlike the
    /// reused instances above.
    /// </summary>
    public void PowerUpFx()
    {
        if (FXPowerUp)
        {
            Instantiate(FXPowerUp, transform.position, FXPowerUp.transform.rotation);
        }

        if (SoundPowerUp)
            AudioManager.Play(SoundPowerUp, transform.position);
    }

    public void PowerDownFx()
    {
        if (FXPowerDown)
        {
            Instantiate(FXPowerDown, transform.position, FXPowerDown.transform.rotation);
        }

        if (SoundPowerDown)
            AudioManager.Play(SoundPowerDown);
    }

    public void FlipFx()
    {
        if (SoundFlip)
        {
            AudioManager.Play(SoundFlip, transform.position);
        }
    }

    public void DeathFallFx()
    {
        if (SoundDeathFall)
            AudioManager.Play(SoundDeathFall, transform.position);
    }
    public void DeathShockedFx()
    {
        if (SoundDeathShocked)
            AudioManager.Play(SoundDeathShocked, transform.position);
    }

    public void DeathWallFx()
    {
        if (SoundDeathWall)
            AudioManager.Play(SoundDeathWall, transform.position);
    }

    public void DeathWaterFx()
    {
        if (SoundDeathWater)
            AudioManager.Play(SoundDeathWater, transform.position);
    }

    public void StartSlideFx()
    {
        if (SoundSlide)
        {
            AudioManager.Play(SoundSlide, transform.position);
        }
    }

    public void StopSlideFx()
    {
        if (SoundSlide)
        {
            AudioManager.Stop(SoundSlide);
        }
    }

    /// <summary>
    /// Activates the comet on every call, but plays the activation and atmosphere sounds only once
    /// until cometStarted is cleared; with no activation sound assigned, the flag is never set.
    /// </summary>
    public void StartCometFx()
    {
        if (FXCometBoost)
        {
            FXCometBoost.GetComponent<Comet>().Active = true;
        }

        if (SoundCometActivate && !cometStarted)
        {
            cometStarted = true;
            AudioManager.Play(SoundCometActivate, transform.position);

            if (SoundCometAtmosphere)
            {
                AudioManager.Play(SoundCometAtmosphere);
            }
        }
    }

    /// <summary>
    /// Runs only when this instance started the comet and the player is not power jumping. It then
    /// turns off the comets of both the normal and power visual components that have started one,
    /// and stops the atmosphere sound.
    /// </summary>
    public void StopCometFx()
    {
        if (cometStarted && !Player.Instance.Machine.IsInState(typeof(PlayerPowerJumpState)))
        {
            var normalFx = Player.Instance.NormalVisual.GetComponent<FxAnimation_Trigger>();
            var powerFx = Player.Instance.PowerVisual.GetComponent<FxAnimation_Trigger>();

            if (normalFx && normalFx.cometStarted)
            {
                normalFx.FXCometBoost.GetComponent<Comet>().Active = false;
                normalFx.cometStarted = false;
            }
            if (powerFx && powerFx.cometStarted)
            {
                powerFx.FXCometBoost.GetComponent<Comet>().Active = false;
                powerFx.cometStarted = false;
            }

            AudioManager.Stop(SoundCometAtmosphere);
        }
    }

    /// <summary>
    /// Moves the one hit effect to the given point before playing it; the sound plays there too.
    /// </summary>
    public void SpawnHitFX(Vector3 position)
    {
        if (HitFX)
        {
            HitFX.transform.position = position;
            HitFX.particleSystem.Play(true);
        }

        if (SoundHit)
            AudioManager.Play(SoundHit, position);
    }



    /// <summary>
    /// Sets enabled on mesh and skinned mesh renderers of t and of all its descendants.
    /// </summary>
    public void recursiveSetMeshRendererEnable(Transform t, bool active)
    {
        MeshRenderer meshR = t.GetComponent<MeshRenderer>();
        SkinnedMeshRenderer skinR = t.GetComponent<SkinnedMeshRenderer>();

        if (meshR != null)
        {
            meshR.enabled = active;
        }
        if (skinR != null)
            skinR.enabled = active;
        foreach (Transform tChild in t)
        {
            recursiveSetMeshRendererEnable(tChild, active);
        }
    }
}
