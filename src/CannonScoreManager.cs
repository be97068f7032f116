/*
 * Adds up reward values during a shot. setResult grades the total and then resets it to zero.
 */
using UnityEngine;

public class CannonScoreManager : MonoBehaviour {
	public enum playerResult{low, medium, high};
	public playerResult result;
	private float totalScore;
	public float mediumScoreLimit;
	public float highScoreLimit;
	// Use this for initialization
	void Start () {
		totalScore = 0;
	}
	
	public void addScore(float rewardValue) {
		totalScore += rewardValue;
	} 

	public void setResult() {
		// High is checked first. For example, with limits of 5 for medium and 10 for high, a total
		// of 7 gives medium and 12 gives high.
		if (totalScore >= highScoreLimit) {
			result = playerResult.high; 
		} else if (totalScore >= mediumScoreLimit) {
			result = playerResult.medium;
		} else {
			result = playerResult.low;
		}
		totalScore = 0;
	}
}
