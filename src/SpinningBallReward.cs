/*
 * Component that tags its object with a single Reward value.
 */
using UnityEngine;

public class SpinningBallReward : MonoBehaviour 
{
    public Reward reward;
}
