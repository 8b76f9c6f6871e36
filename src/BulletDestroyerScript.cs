/*
 * Destroys any object that enters this trigger with the same tag and tells GameManager, so the
 * live-bullet count drops and new bullets can spawn.
 */
using UnityEngine;

public class BulletDestroyerScript : MonoBehaviour {
    GameManager gameManager;
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        GameObject otherObj = other.gameObject;
        if (otherObj.tag == this.tag)
        {
            Destroy(otherObj);
            gameManager.ReduceBullets();
        }
    }
}
