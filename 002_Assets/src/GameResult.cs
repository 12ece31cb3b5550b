/*
 * Shows the final score as sprite digits: Awake caches the sprite ids for digits 0 to 9 and hides
 * every digit, then Start reads Board.instance.score and fills score_nums from the lowest digit
 * up.
 */
using UnityEngine;

public class GameResult : MonoBehaviour {
	[SerializeField]
	public tk2dSprite[] score_nums;
	public int score = 0;
	public string score_spritename_prefix = "D_Num_Style03_";
	private int[]	score_spriteids = new	int[10];
	public void Awake () {
		for (int i = 0; i < 10; i++) {
			// All ten ids come from the first sprite's collection, so score_nums needs at least
			// one entry.
			score_spriteids[i] = score_nums[0].GetSpriteIdByName (score_spritename_prefix + i);
		}
		score = 0;
		ResultScoreInit ();
	}
	// Use this for initialization
	public void	Start () {
		ResultScore ();
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void	ResultScore() {
		score = Board.instance.score;
	
		for (int i = 0; i < score_nums.Length; ++i) {
				// For 305 the digits shown are 5, 0, 3, and later slots hide; slot 0 stays visible
				// so a score of 0 still shows.
				if (score == 0 && i != 0)
						score_nums [i].gameObject.SetActive (false);
				else
						score_nums [i].gameObject.SetActive (true);
				int disp = score % 10;
				score_nums [i].spriteId = score_spriteids [disp];
				score = score / 10;
		}
	}
    public void ResultScoreInit() {
        for (int i = 0; i < score_nums.Length; ++i) {
            int disp = 0;
            score_nums[i].spriteId = score_spriteids[disp];
            score_nums[i].gameObject.SetActive(false);
        }
    }
}
