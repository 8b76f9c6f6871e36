using UnityEngine;

public class ScrollingFloor : MonoBehaviour {

	bool stop;
	// Use this for initialization
	void Start () {
		stop=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!stop){
			// Mathf.Repeat keeps x within (-2, 0], snapping back every 0.2 seconds. Stopping
			// freezes the floor where it was hit.
			transform.position = new Vector2 (Mathf.Repeat (Time.time * 10, 2) * -1, transform.position.y);
		}
	}

	void OnCollisionEnter2D(Collision2D other){
		GameObject obj=other.gameObject;
		if(obj.tag=="Player"){
			stop=true;
			obj.GetComponent<PlayerScript>().Death();
		}
	}
}
