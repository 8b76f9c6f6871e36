/*
 * When a cloud enters this trigger, moves it back to x = 12 at the same height, so clouds drifting
 * left loop across the screen.
 */
using UnityEngine;

public class CloudRecyclerScript : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
      GameObject cloud = other.gameObject;
      if (cloud.tag == "Cloud")
      {
          Vector3 cloudPosition = cloud.GetComponent<Rigidbody2D>().position;
          cloud.GetComponent<Rigidbody2D>().position = new Vector3(12, cloudPosition.y, cloudPosition.z);
      }
    }
}
