/*
 * Runs a slow-time pet skill: ActivateSkill starts ramping Time.timeScale down to slowTimeFactor,
 * Update holds it there for a timed stretch, then ramps it back to originalTimeScale. Update skips
 * all of this while the scale sits at the menu value.
 */
using UnityEngine;

public class FlyingMushroomPet : BasePet {
    private const float menuTimeScale = 0.001f;

    public float slowTimeFactor;
    public float skillTimeLength;
    public float timeChangeRate;

    private bool slowDown;
    private bool speedUp;
    private float originalTimeScale;
    private float timer;
    private bool gamePaused;
    private bool onlyOnce = true;

    protected override void Start () {
        base.Start ();

        // Read once here, so every ramp back aims at the scale in effect at Start.
        originalTimeScale = Time.timeScale;
    }

    protected override void Update() {
        if(gamePaused)
        {
            if (Time.timeScale != menuTimeScale && onlyOnce)
            {
                Time.timeScale = menuTimeScale;
                onlyOnce = false;
            }
            else if (Time.timeScale != menuTimeScale && !onlyOnce)
            {
                gamePaused = false;
            }
            return;
        }

        if(Time.timeScale == menuTimeScale)
        {
            gamePaused = true;
            onlyOnce = true;
            // Restores the scale for one frame; the paused branch then sets the menu scale again
            // and waits until it changes.
            Time.timeScale = originalTimeScale;
            return;
        }

        base.Update ();

        if (timer != 0)
        {
            timer += Time.deltaTime;

            // The timer counts scaled time: with skillTimeLength 5 and slowTimeFactor 0.5 it stops
            // at 2.5, roughly 5 real seconds.
            if(timer >= skillTimeLength * slowTimeFactor)
            {
                speedUp = true;
            }
        }

        //Factoring the Time.deltaTime so the time factor won't be inverted at high target frame rates
        if (slowDown)
        {
            Time.timeScale -= timeChangeRate * Time.deltaTime;
            // Shrinks the physics step along with the scale.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            if (Time.timeScale <= slowTimeFactor)
            {
                // A nonzero timer starts the hold countdown.
                timer += Time.deltaTime;
                slowDown = false;
            }
        }

        if(speedUp)
        {
            Time.timeScale += timeChangeRate * Time.deltaTime;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            if (Time.timeScale >= originalTimeScale)
            {
                speedUp = false;
                Time.timeScale = originalTimeScale;
                // Resetting to zero lets ActivateSkill fire again.
                timer = 0;
            }
        }
    }

    protected override void ActivateSkill()
    {
        if(!speedUp && !slowDown && timer == 0)
        {
            slowDown = true;
        }
    }
}
