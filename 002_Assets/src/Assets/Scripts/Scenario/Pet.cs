/*
 * Drives a pet sprite on the puzzle board: it plays named animation clips, falls back to idle
 * whenever a clip stops, and fills a round gauge from points. When the gauge fills, AddPoint
 * attaches a special prefab to a random grid ball, plays the skill clip and arms a timer that
 * plays the object's audio once five seconds later.
 */
using UnityEngine;

public class Pet : MonoBehaviour {
	int petNum;
	string idle;
	string success;
	string fail;
	string skill;

	public GameObject[] specialPrefabs;
	public float maxValue;
	public float curValue;

	Grid grid;

	RoundGauge gauge;
	tk2dAnimatedSprite animSprite;

	bool specialOccur = false;
	bool specialExec = false;
	float specialElpased = 0;

	void Start () {
		gauge = GetComponentInChildren<RoundGauge>();
		animSprite = GetComponent<tk2dAnimatedSprite>();
		Idle ();
		grid = Board.instance.GetComponent<Grid>();
		// Start sets gauge and grid, so it must run before AddPoint uses them.
		gauge.Rate = 0.0f;
	}
	
	void Update () {
		// Any finished clip, including success, fail and skill, drops back to idle on the next
		// frame.
		if(!animSprite.Playing) {
			Idle();
		}

		// Once a special has happened specialOccur stays true; each Skill call clears specialExec
		// and the timer, so the audio plays once per skill.
		if(specialOccur && !specialExec) {
			specialElpased += yTime.deltaTime;
			if(specialElpased > 5.0f) {
				audio.Play();
				specialExec = true;
			}	
		}
	}

	public void Set(int petNum) {

	}
	public void Idle() {
		animSprite.clipId = animSprite.anim.GetClipIdByName(idle);
		animSprite.Play();
	}
	public void Success() {
		animSprite.clipId = animSprite.anim.GetClipIdByName(success);
		animSprite.Play();
	}
	public void Fail() {
		animSprite.clipId = animSprite.anim.GetClipIdByName(fail);
		animSprite.Play();
	}
	public void Skill() {
		animSprite.clipId = animSprite.anim.GetClipIdByName(skill);
		animSprite.Play();
		specialExec = false;
		specialElpased = 0;
	}
	public void AddPoint(float val) {

		// Overflow carries over: with maxValue 10, curValue 8 and val 5, curValue becomes 13, then
		// 3, and the gauge shows 0.3. Only one fill is used per call, and it is used even when no
		// ball is returned.
		curValue += val;
		if(maxValue <= curValue) {
			curValue -= maxValue;
			Ball ball = grid.GetRandomBall();
			if(ball) {
				// specialPrefabs is indexed by petNum; the prefab's scale is multiplied by the
				// ball's x and y scale so the special matches the ball.
				GameObject hit = Instantiate(specialPrefabs[petNum], Vector3.zero, Quaternion.identity) as GameObject;
				Vector3 scale = specialPrefabs[petNum].transform.localScale;
				scale.x *= ball.transform.localScale.x;
				scale.y *= ball.transform.localScale.y;
				hit.transform.localScale = scale;
				ball.AttachSpecial(hit);
				Skill();
				specialOccur = true;
			}

		}
		gauge.Rate = curValue / maxValue;
	}
}
