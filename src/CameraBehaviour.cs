/*
 * Drives a Unity camera from CameraContext objects and writes the resulting field of view,
 * position and rotation back onto it. Awake starts on the default context with a jump cut.
 * Transition and TransitionToPrevious swap contexts and start a timed, eased blend, or jump-cut
 * when the time is zero. UpdateContext runs once per frame from whichever of Update, LateUpdate or
 * FixedUpdate matches UpdateType. Each frame it strips last frame's additive layer, blends or
 * updates the main context, then re-applies the layer, whose fade in and out is tracked by signed
 * additive timing state.
 */
using P31;
using System;
using UnityEngine;

[AdvancedInspector]
public sealed class CameraBehaviour : CachedMonoBehaviour
{
    /// <summary>
    /// previousContext is the context being blended away from and currentContext drives the camera.
    /// additiveContext is layered on top and is null when no layer is active.
    /// </summary>
    private CameraContext previousContext;
    private CameraContext currentContext;
    private CameraContext additiveContext;

    /// <summary>
    /// transitionTime is the blend length in seconds, with zero meaning no blend is running; time
    /// counts up from zero toward it.
    /// </summary>
    private float transitionTime;
    private float time;

    /// <summary>
    /// additiveTransitionTime is positive while fading in, negative while fading out and zero when
    /// steady; additiveDelta is the eased weight last applied to the layer.
    /// </summary>
    private float additiveTransitionTime;
    private float additiveTime;
    private float additiveDelta;

    /// <summary>
    /// Holds the additive transform applied last frame, so UpdateContext can take it off before
    /// computing the next one; it starts as zero field of view, zero offset and identity rotation.
    /// </summary>
    private CameraTransform previousAdditive = new CameraTransform(0.0f, Vector3.zero, Quaternion.identity);
    /// <summary>
    /// Camera state captured when Transition started, used as a fixed start point when
    /// activeTransition is false.
    /// </summary>
    private CameraTransform previousTransform;

    [Descriptor(Name = "Update Type", Description = "Define when the camera is updated.")]
    [Inspect]
    public UpdateType UpdateType
    {
        get { return this.updateType; }
        set { this.updateType = value; }
    }

    [SerializeField]
    private UpdateType updateType = UpdateType.LateUpdate;

    [Descriptor(Name = "Default Context")]
    [Inspect]
    public CameraContext Default
    {
        get { return this.defaultContext; }
        set { this.defaultContext = value; }
    }

    [Inspect]
    [ReadOnly]
    public CameraContext Current
    {
        get { return this.currentContext; }
    }

    [SerializeField]
    private CameraContext defaultContext = new CameraContext();
    /// <summary>
    /// When true, the blend re-evaluates the previous context every frame; when false, it blends
    /// from the frozen previousTransform.
    /// </summary>
    private bool activeTransition = true;

    /// <summary>
    /// Snaps the camera to wherever the current context's JumpCut puts it, starting from the
    /// camera's present state, without starting a blend.
    /// </summary>
    public void ContextReset()
    {
        // Create our current transform reference.
        CameraTransform cameraTransform = new CameraTransform(
            this.camera.fieldOfView,
            this.gameObject.transform.position,
            this.gameObject.transform.rotation);

        // Calculate the jump cut of the camera.
        this.UpdateCamera(this.currentContext.JumpCut(cameraTransform));
    }

    public void Transition(CameraContext context, float transitionTime)
    {
        this.Transition(context, transitionTime, true);
    }

    /// <summary>
    /// Returns at once when the context is already current, so repeated calls don't restart the
    /// blend. A transitionTime of zero jump-cuts immediately and leaves transitionTime at zero, so
    /// UpdateContext then just updates the new context.
    /// </summary>
    public void Transition(CameraContext context, float transitionTime, bool activeTransition)
    {
        if (context == this.currentContext)
            return;
        this.previousContext = this.currentContext;
        this.currentContext = context;
        this.currentContext.Init();
        this.activeTransition = activeTransition;
        this.transitionTime = transitionTime;
        this.time = 0.0f;

        // Create our current transform reference.
        this.previousTransform = new CameraTransform(
            this.camera.fieldOfView,
            this.gameObject.transform.position,
            this.gameObject.transform.rotation);

        if (transitionTime == 0.0f)
            this.UpdateCamera(this.currentContext.JumpCut(this.previousTransform));
    }

    /// <summary>
    /// Swaps previous and current, so two calls return to the starting context; activeTransition
    /// keeps the value set by the last Transition call and previousTransform is recaptured here.
    /// </summary>
    public void TransitionToPrevious(float transitionTime)
    {
        // Swap the contexts over.
        CameraContext swap = this.previousContext;
        this.previousContext = this.currentContext;
        this.currentContext = swap;

        // Initialise the current context.
        this.currentContext.Init();

        // Setup the transition information.
        this.transitionTime = transitionTime;
        this.time = 0.0f;

        // Create our current transform reference.
        CameraTransform cameraTransform = this.previousTransform = new CameraTransform(
            this.camera.fieldOfView,
            this.gameObject.transform.position,
            this.gameObject.transform.rotation);

        if (transitionTime == 0.0f)
            this.UpdateCamera(this.currentContext.JumpCut(cameraTransform));
    }

    /// <summary>
    /// Replaces any existing layer and restarts the fade-in from zero. A transitionTime of zero
    /// makes AddLayer apply the layer at full weight from the first frame.
    /// </summary>
    public void AdditiveTransition(CameraContext context, float transitionTime)
    {
        this.additiveContext = context;
        this.additiveContext.Init();
        this.additiveTransitionTime = transitionTime;
        this.additiveTime = 0.0f;
    }

    /// <summary>
    /// Remove the additive effect.
    /// </summary>
    public void RemoveAdditive(float transitionTime)
    {
        // A negative time marks a fade-out that AddLayer counts additiveTime down toward, e.g.
        // RemoveAdditive(0.5) fades over 0.5 seconds and then clears additiveContext. A zero time
        // reads as steady, and the layer stays at full weight.
        this.additiveTransitionTime = -transitionTime;
        this.additiveTime = 0.0f;
    }

    /// <summary>
    /// Starts on the default context and jump-cuts to it, so the camera begins already placed by
    /// that context rather than blending in.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.currentContext = this.defaultContext;
        this.currentContext.Init();

        // Create our current transform reference.
        CameraTransform cameraTransform = new CameraTransform(
            this.camera.fieldOfView,
            this.gameObject.transform.position,
            this.gameObject.transform.rotation);

        // Calculate the jump cut of the camera.
        this.UpdateCamera(this.currentContext.JumpCut(cameraTransform));
    }

    private void Update()
    {
        // Generate the camera behaviour and update when on update.
        if (this.UpdateType == UpdateType.Update)
            this.UpdateContext();
    }

    private void LateUpdate()
    {
        // Generate the camera behaviour and update when on late update.
        if (this.UpdateType == UpdateType.LateUpdate)
            this.UpdateContext();
    }

    private void FixedUpdate()
    {
        // Generate the camera behaviour and update when on fixed update.
        if (this.UpdateType == UpdateType.FixedUpdate)
            this.UpdateContext();
    }

    private void UpdateContext()
    {
        // Create our current transform reference.
        CameraTransform cameraTransform = new CameraTransform(
            this.camera.fieldOfView,
            this.gameObject.transform.position,
            this.gameObject.transform.rotation);

        // Takes off last frame's additive offset at the weight it was applied with, so contexts
        // see the camera's base state and the layer doesn't build up from frame to frame.
        if (this.additiveContext != null)
            cameraTransform = CameraTransform.Remove(cameraTransform, this.previousAdditive, this.additiveDelta);

        // Handle the transition of the contexts.
        if (this.transitionTime != 0.0f)
        {
            this.time += Time.deltaTime;
            // Once time reaches the blend length, the blend ends and from this frame on the
            // current context alone drives the camera.
            if (this.time >= this.transitionTime)
            {
                this.transitionTime = 0.0f;
                cameraTransform = this.currentContext.Update(cameraTransform);
            }
            else
            {
                // Example: 0.5 s into a 2 s blend gives 0.25, which the sine ease maps to about
                // 0.15; that value is clamped to 0..1 and used as the merge weight.
                float delta = this.time / this.transitionTime;
                delta = Mathf.Clamp01(TweenFunctions.easeInOutSine(0.0f, 1.0f, delta));

                if (this.activeTransition)
                {
                    // Both contexts update from the same input transform, and Merge combines their
                    // results by delta.
                    CameraTransform previousTransform = this.previousContext.Update(cameraTransform);
                    CameraTransform currentTransform = this.currentContext.Update(cameraTransform);
                    cameraTransform = CameraTransform.Merge(previousTransform, currentTransform, delta);
                }
                else
                    cameraTransform = CameraTransform.Merge(this.previousTransform, this.currentContext.Update(cameraTransform), delta);
            }
        }
        else
            cameraTransform = this.currentContext.Update(cameraTransform);

        if (this.additiveContext != null)
            cameraTransform = this.AddLayer(cameraTransform);

        // Update the camera with the new settings.
        this.UpdateCamera(cameraTransform);
    }

    /// <summary>
    /// Advances the layer's fade and adds the layer's transform at the eased weight. When a
    /// fade-out finishes it clears additiveContext, so nothing is added and UpdateContext stops
    /// removing the layer.
    /// </summary>
    private CameraTransform AddLayer(CameraTransform transform)
    {
        if (this.additiveContext != null)
        {
            // Update the transition delta of the additive layer.
            if (this.additiveTransitionTime != 0.0f)
            {
                if (this.additiveTransitionTime > 0.0f)
                {
                    this.additiveTime += Time.deltaTime;
                    if (this.additiveTime >= this.additiveTransitionTime)
                    {
                        this.additiveTransitionTime = 0.0f;
                        this.additiveDelta = 1.0f;
                    }
                    else
                    {
                        this.additiveDelta = this.additiveTime / this.additiveTransitionTime;
                        this.additiveDelta = TweenFunctions.easeInOutSine(0.0f, 1.0f, this.additiveDelta);
                    }
                }
                else
                {
                    // Fade-out example with additiveTransitionTime -1: after 0.25 s, additiveTime
                    // is -0.25, giving 1 - 0.25 = 0.75 before easing, so the weight falls toward
                    // zero.
                    this.additiveTime -= Time.deltaTime;
                    if (this.additiveTime <= this.additiveTransitionTime)
                    {
                        this.additiveTransitionTime = 0.0f;
                        this.additiveContext = null;
                        this.previousAdditive = new CameraTransform(0.0f, Vector3.zero, Quaternion.identity);
                        this.additiveDelta = 0.0f;
                    }
                    else
                    {
                        this.additiveDelta = 1.0f - (this.additiveTime / this.additiveTransitionTime);
                        this.additiveDelta = TweenFunctions.easeInOutSine(0.0f, 1.0f, this.additiveDelta);
                    }
                }
            }
            else
                this.additiveDelta = 1.0f;

            // Once the delta has been calculated generate the additive transform.
            if (this.additiveContext != null)
            {
                // Stored so the next UpdateContext can remove it first.
                this.previousAdditive = this.additiveContext.AdditiveUpdate();
                transform = CameraTransform.Add(transform, this.previousAdditive, this.additiveDelta);
            }                
        }

        return transform;
    }

    private void UpdateCamera(CameraTransform cameraTransform)
    {
        // Update the feild of view of the attached camera.
        this.camera.fieldOfView = cameraTransform.FieldOfView;

        // Reflect the positional and orientation values over to the camera.
        this.transform.position = cameraTransform.Position;
        this.transform.rotation = cameraTransform.Orientation;
    }

    /// <summary>
    /// Draws a one-unit, half-transparent green line along the camera's forward direction in the
    /// editor.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.5f);
        Gizmos.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + this.gameObject.transform.forward);
    }
}
