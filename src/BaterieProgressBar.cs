/*
 * Animates a battery gauge after energy is awarded. ChangeLiquid sets the fill targets, then each
 * frame Update either advances the fill, runs the shrink-away-and-return animation through
 * ProgAnimation, or holds idle. Whole batteries are filled one after another, each is reported to
 * HudVortexScreen, and the sequence ends by raising OnFinish. OnChangeText receives percent times
 * 100, and the liquid and glass are rescaled from the displayed fraction.
 */
using UnityEngine;
[ExecuteInEditMode]
public class BaterieProgressBar : MonoBehaviour {

    public float percent;
    public Transform Liquid;
    public Transform Glass;
    /// <summary>
    /// Whole batteries still to fill; gainedBatteries keeps the count passed to ChangeLiquid.
    /// </summary>
    private int bonusBatteries;
    private int gainedBatteries;
    private float bonusPercent;
    /// <summary>
    /// Leftover fraction shown after the last whole battery.
    /// </summary>
    private float finalTargetPercent;
    private float currentTargetPercent;
    private float visualScale;
    public static System.Action<float> OnChangeText;
    public static System.Action OnFinish;
    private ProgAnimation progAnimationScript;
    /// <summary>
    /// Pause in seconds; while it is positive, Update only counts it down and skips rescaling.
    /// </summary>
    private float waitTime;

    private bool isChanging;
    private bool isMoving;
    private bool isReturning; 
    	void Start () {
	   
	}

	void Update () 
	{
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            // When the pause ends, start shrinking the gauge toward the reward screen's start
            // point.
            if(waitTime <= 0)
            {
                progAnimationScript.TargetPosition = RewardScreen.Instance.StartPosition.position;
                progAnimationScript.TargetScale = Vector3.zero;
                isMoving = true;
                UnlockScreen.Instance.ChangeTitle(LocalizationManager.GetText("UI_UnlockScreen", "battery_title"));
            }

            return;
        }
        visualScale = percent;
        if (isMoving || isReturning)
        {
            BatteryMoving();
        }
        else
        {
            if(isChanging)
            {
                UpdateBatteryVisual();
            }
            else
            {
                if(bonusBatteries > 0 && currentTargetPercent <= percent)
                {
                    percent = currentTargetPercent;
                }
                visualScale = percent;
                // A gauge that was emptied after completing a battery is drawn full instead of
                // empty.
                if(percent < 0.005 && gainedBatteries > 0)
                {
                    visualScale = 1;
                    if(OnChangeText != null)
                        OnChangeText(visualScale * 100);
                }
            }
        }
	    if(waitTime <= 0)
        {
            // The two z scales always sum to 2; visualScale 0.25 gives liquid 0.5 and glass 1.5.
            Liquid.localScale = new Vector3(1, 1, visualScale * 2);
            Glass.localScale = new Vector3(1, 1, -(visualScale * 2) + 2);
        }
    }

    /// <summary>
    /// When the first leg finishes, the gauge is sent back to the front at full size with percent
    /// reset to 0. When the second leg finishes, the returning flag is cleared so filling resumes
    /// on the next frame.
    /// </summary>
    public void BatteryMoving()
    {
        if (progAnimationScript.AnimationFinished)
        {
            if (!isReturning)
            {
                isMoving = false;
                progAnimationScript.TargetScale = Vector3.one;
                progAnimationScript.TargetPosition = RewardScreen.Instance.FrontPosition.position;
                isReturning = true;
                percent = 0;
                if (OnChangeText != null)
                    OnChangeText(percent * 100);
            }
            else
            {
                isReturning = false;
                UnlockScreen.Instance.RemoveEnergyVisualBand(currentTargetPercent);
            }
        }
    }

    public void UpdateBatteryVisual()
    {
        
        if (bonusPercent > 0)
        {
            // Fills at 0.5 per second, so a whole battery takes two seconds; percent stays clamped
            // at the target while bonusPercent keeps draining.
            float timePercent = 0.5f * Time.deltaTime;
            percent = percent + timePercent;
            bonusPercent = bonusPercent - timePercent;
            if (currentTargetPercent <= percent)
            {
                percent = currentTargetPercent;
           
                if (bonusBatteries == 0)
                {
                    UnlockScreen.Instance.ChangeTitle(LocalizationManager.GetText("UI_UnlockScreen", "battery_title_Full"));
                }
            }
            if (percent > 1)
            {
                percent--;
                if (HudVortexScreen.Instance != null) 
                {
                    HudVortexScreen.Instance.AddBattery();
                }
            }
            if (OnChangeText != null)
                OnChangeText(percent * 100);
        }
        else
        {
            FinishFullingBattery();
        }
        visualScale = percent;
        if (percent < 0.005 && bonusBatteries == 0 && gainedBatteries > 0)
        {
            visualScale = 1;
            if (OnChangeText != null)
                OnChangeText(visualScale * 100);
        }
    }
    /// <summary>
    /// Runs once bonusPercent is spent. Example: with percent 0.5, ChangeLiquid(1, 0.7) fills to 1.
    /// Here bonusBatteries then drops to 0, percent restarts at 0 with target 0.2 (1.2 % 1), and
    /// the gauge flies away before refilling.
    /// </summary>
    public void FinishFullingBattery()
    {
        if (bonusBatteries > 0)
        {
            bonusBatteries--;
            bonusPercent = 1;
            percent = 0;
            if(bonusBatteries > 0)
            {
                currentTargetPercent = 1;
                UnlockScreen.Instance.ChangeTitle(LocalizationManager.GetText("UI_UnlockScreen", "battery_title_Full"));
                waitTime = 3;
            }
            else
            {
                currentTargetPercent = finalTargetPercent;
                if(finalTargetPercent >= 0.005)
                {
                    progAnimationScript.TargetPosition = RewardScreen.Instance.StartPosition.position;
                    progAnimationScript.TargetScale = Vector3.zero;
                    isMoving = true;
                }
            }
            HudVortexScreen.Instance.AddBattery();
        }
        else
        {
            FinishFilling();
        }
    }

    /// <summary>
    /// Must run before filling, because it fetches the ProgAnimation used by the move steps. With
    /// no batteries the target is percent plus remaining wrapped by % 1; for example 0.5 + 0.3
    /// gives 0.8, with 0.3 left to add.
    /// </summary>
    public void ChangeLiquid(int battery, float remaining)
    {
        progAnimationScript = GetComponent<ProgAnimation>();
        gainedBatteries = battery;
        bonusBatteries = battery;
        if (bonusBatteries > 0)
        {
            currentTargetPercent = 1;
            finalTargetPercent = (percent + remaining) % 1;
            bonusPercent = 1 - percent;
        }
        else
        {
            currentTargetPercent = ((percent + remaining) % 1);
            bonusPercent = remaining;
        }
        UnlockScreen.Instance.RemoveEnergyVisualBand(currentTargetPercent);
        isChanging = true;
    }

    private void ContinueFilling()
    {
        percent = 0;
        bonusBatteries--;
    }

    private void FinishFilling()
    {
        isChanging = false;
        if( OnFinish != null)
            OnFinish();
    }
}
