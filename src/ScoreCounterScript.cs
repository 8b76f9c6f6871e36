/*
 * Counts enemies that touch this trigger while the player is alive and draws the score as a row of
 * sprite digits. Each hit raises the score, adds a digit object when the score reaches the next
 * power of ten, then resets every digit's sprite and re-centres the row.
 */
using UnityEngine;

public class ScoreCounterScript : MonoBehaviour {

	public GameObject digitPrefab;
	public Sprite[] numbers;

	int score;
	PlayerScript player;
	GUIText scoreText;
	GameObject[] digitSlots;
	int ndigits;
	int nextIncrease;

	// Use this for initialization
	void Start () {
		score=0;
		player = GameObject.Find("Guy").GetComponent<PlayerScript>();
		ndigits=1;
		nextIncrease=10;
		digitSlots=new GameObject[10];
		digitSlots[0]=Instantiate(digitPrefab,new Vector3(0,4,0),Quaternion.identity);

	}

	void OnTriggerEnter2D(Collider2D other){
		GameObject obj=other.gameObject;
		if(obj.tag=="Enemy" || obj.tag=="Giant Enemy"){
			if(!player.IsDead()){
				increaseScore();
				GameObject.Find("AchievementManager").GetComponent<AchievementManager>().SetScore(score);
			}
		}
	}

	public int GetScore(){
		return score;
	}


	private void increaseScore(){
		score++;
		if(score==nextIncrease){
			// At a score of 10 a second digit object appears and the threshold becomes 100.
			digitSlots[ndigits++]=Instantiate(digitPrefab,new Vector3(0,4,0),Quaternion.identity);
			nextIncrease*=10;
		}
		updateDigits();
		updateDigitsPosition();
	}

	private void updateDigits(){
		int aux=score;
		int rem;
		for(int i=0;i<ndigits;i++){
			// Slot 0 holds the ones digit, so a score of 47 sets slot 0 to 7 and slot 1 to 4.
			rem=aux%10;
			digitSlots[i].GetComponent<SpriteRenderer>().sprite=numbers[rem];
			aux/=10;
		}
	}

	private void updateDigitsPosition(){
		float first;
		for(int i=0;i<ndigits;i++){
			// The net x is 0.3*ndigits-0.6*i, so with two digits slot 0 sits at 0.6 and slot 1 at
			// 0.
			first=8.5f+0.6f*ndigits/2-0.6f*i;
			first-=8.5f;
			digitSlots[i].transform.position = new Vector3(first, 4, 0);
		}
	}
}
