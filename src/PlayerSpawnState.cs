/*
 * Idle state before a run. On entry it places the player at the normal or tutorial spawner, plays
 * the intro, resets StatIndex and the visual, and subscribes to touch and view-change events,
 * which Destructor unsubscribes. Once the level generator runs and the menu camera intro is over,
 * a timer fires a random idle-break animation every idleBreakInterval seconds, sometimes with a
 * ball prop. Touches on the main menu play a touch animation and restart the timer. View changes
 * swap between the intro and menu poses.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSpawnState : PlayerState
{

    const string MAIN_MENU = "HomeScreen";
    const string MENU_SCREEN = "MenuScreen";

    /// <summary>
    /// Name of the last view shown; touch animations play only while it is the main menu.
    /// </summary>
    string menu;

    /// <summary>
    /// Counts down to the next idle break.
    /// </summary>
    float timer;

    public PlayerSpawnState(StateMachine machine, Player player)
        : base(machine, player) { }

    public override void Constructor()
    {
        menu = MAIN_MENU;

        GameObject newPlayerSpawner;

        if (!Manager<GameManager>.Instance.Tutorial)
        {
            newPlayerSpawner = GameObject.Find("PlayerSpawner");
        }
        else
        {
            newPlayerSpawner = GameObject.Find("PlayerTutorialSpawner");
        }

        player.transform.position = newPlayerSpawner.transform.position;
        player.transform.rotation = newPlayerSpawner.transform.rotation;
        player.Animator.CrossFade("Intro", 0f);

        timer = player.idleBreakInterval;

        Player.Instance.OnTouch += TouchAnimation;
        BSFManager.Instance.OnShowView += OnShowView;

        Player.Instance.StatIndex = 0;

        player.ResetVisual();
    }

    public override void Update()
    {

        if (Manager<LevelGeneratorManager>.Instance == null || !Manager<LevelGeneratorManager>.Instance.Running)
        {
            return;
        }

        // Nothing idles while the menu camera intro plays; the projectile stays unspawned.
        if (MenuCamera.Intro)
        {
            // Unspawn Projectile for animation
            UnspawnProjectile();

            return;
        }

        timer -= Time.fixedDeltaTime;

        if (timer <= 0f)
        {
            // Unspawn Projectile for animation
            UnspawnProjectile();

            System.Type type = player.BallBag.GetProjectileType();

            timer = player.idleBreakInterval;

            int animation;

            // With a projectile type the roll is 0 to 13, so half the rolls (7 to 13) pick a ball
            // animation; without one it is 0 to 5.
            if (type != null) animation = Random.Range(0, 14);
            else animation = Random.Range(0, 6);

            // Rolls 5 and 6 are swapped to match femaleIdle: 5 becomes 6 when it is set, and 6
            // becomes 5 when it is not.
            if (animation == 5 && player.Character.femaleIdle)
            {
                ++animation;
            }
            else if (animation == 6 && !player.Character.femaleIdle)
            {
                --animation;
            }
            else if (animation >= 7)
            {
                // Any roll of 7 or more maps to one animation per ball type, 7 to 10; an unlisted
                // type keeps the rolled value.
                SpawnProjectile();

                if (type == typeof(BasketBall))
                {
                    animation = 7;
                }
                else if (type == typeof(SoccerBall))
                {
                    animation = 8;
                }
                else if (type == typeof(Football))
                {
                    animation = 9;
                }
                else if (type == typeof(Frisbee))
                {
                    animation = 10;
                }

            }

            player.Animator.SetFloat("IdleAnimation", (float)animation);
            player.Animator.SetTrigger("IdleBreak");
        }

    }

    void TouchAnimation()
    {

        List<string> prim = new List<string>();
        prim.Add(MAIN_MENU);
        prim.Add("HudScreen");

        // Bails out unless on the main menu, the menu camera intro is not running, and the view
        // check passes for the home and HUD screens.
        if (menu != MAIN_MENU || (MenuCamera.Instance != null && MenuCamera.Intro || !BSFManager.Instance.PrimitiveViewChecker(prim)))
        {
            return;
        }

        // Restarting the timer keeps an idle break from cutting into the touch animation.
        timer = player.idleBreakInterval;

        player.Animator.CrossFade("Idle_Touch", 0.1f);
    }

    void OnShowView(object sender, string name)
    {

        // Recorded for every view, so touches stop animating once a different view is shown.
        menu = name;

        if (menu == MAIN_MENU)
        {
            player.Animator.CrossFade("Intro", 0f);
        }
        else if (menu == MENU_SCREEN)
        {
            player.Animator.CrossFade("MeMenu", 0f);
        }
    }

    public override void Destructor()
    {

        // Removes the handlers added in Constructor so they stop firing after the state is left.
        Player.Instance.OnTouch -= TouchAnimation;
        BSFManager.Instance.OnShowView -= OnShowView;

        UnspawnProjectile();

    }

}
