/*
 * Moves a bullet horizontally at the speed its spawner gives (negative moves left) and kills the
 * player on contact. SetSpeed must be called after instantiation, since it fetches the Rigidbody2D
 * itself.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {

    Rigidbody2D bulletBody;
	
    public void SetSpeed(float speed)
    {
        bulletBody = GetComponent<Rigidbody2D>();
        bulletBody.velocity = new Vector2(speed, 0);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        GameObject theHit = other.gameObject;
        if (theHit.tag == "Player")
        {
            PlayerScript ps = theHit.GetComponent<PlayerScript>();
            ps.Death();
        }
    }
}
