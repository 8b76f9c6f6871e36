/*
 * Sets a cloud drifting left at a constant half unit per second.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour {

    Rigidbody2D myBody;

    void Start()
    {
        myBody = GetComponent<Rigidbody2D>();
        myBody.velocity = new Vector2(-0.5f, 0);
    }
}
