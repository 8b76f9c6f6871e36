/*
 * Controls the player. Each tap sets an upward velocity, the sprite tilts with its vertical speed,
 * and Death runs a one-time sequence that ends by asking GameManager to show game over. The first
 * tap outside UI elements also starts the round through GameManager.SetFirstTouch.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PlayerScript : MonoBehaviour {

    public AudioClip jump;
    public AudioClip die;
    public float speed;
    private Rigidbody2D playerBody;
    bool dead;
    GameManager gameManager;
    bool firstTouch;

	void Start () {
        dead = false;
        firstTouch = false;
        playerBody = GetComponent<Rigidbody2D>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
	
	void Update () 
	{
        if (!dead)
        {
            Vector2 currentVelocity = playerBody.velocity;

            if (Input.GetMouseButtonDown(0))
            {
                // Taps on UI elements still jump once the round has started, but they play no
                // sound and cannot start the round.
                if(EventSystem.current.IsPointerOverGameObject()){
                    if(firstTouch){
                        playerBody.velocity = new Vector2(0, speed);
                    }
                }
                else{
                    if(!firstTouch)
                    {
                        firstTouch = true;
                        gameManager.SetFirstTouch();
                    }
                    playerBody.velocity = new Vector2(0, speed);
                    AudioSource.PlayClipAtPoint(jump, playerBody.position);

                }
            }
            else
            {
                // Without a tap, horizontal velocity is cleared and gravity keeps acting on the
                // vertical part.
                playerBody.velocity = new Vector2(0, currentVelocity.y);
            }
            GetComponent<Transform>().rotation = GetRotation(playerBody.velocity.y);
        }
        else
        {
            GetComponent<Transform>().rotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }
    }

    /// <summary>
    /// Tilts 25 degrees up while rising, 25 degrees down while falling, and stays level at zero
    /// vertical speed.
    /// </summary>
    Quaternion GetRotation(float y)
    {
        Vector3 rot = new Vector3(0, 0, 0);
        if (y > 0)
            rot = new Vector3(0, 0, 25);
        else if (y < 0)
            rot = new Vector3(0, 0, -25);
        return Quaternion.Euler(rot);
    }

    public void Death()
    {
        // Hits after the first are ignored, so game over is shown only once.
        if (!dead)
        {
            dead = true;
            GetComponent<Animator>().SetBool("isDead", dead);
            StartCoroutine(CoDeath());
        }
    }

    public bool IsDead()
    {
        return dead;
    }

    IEnumerator CoDeath()
    {
        GetComponent<AudioSource>().Stop();
        playerBody.gravityScale = 0;
        playerBody.velocity = new Vector2(0, 0);
        AudioSource.PlayClipAtPoint(die, new Vector3(0, 0, 0));
        // Gravity is restored in the same frame, so the player falls from rest while the death
        // sound plays. Game over follows one second later.
        playerBody.gravityScale = 3;
        yield return new WaitForSeconds(1);
        gameManager.ShowGameOver();
    }
}
