/*
 * Gives one time point for each reset of the GameLogicScript Timer and handles jumping while the
 * player is alive.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public FloorDetectionScript floorScript;

    [SerializeField]
    private Rigidbody2D rb;

    private float jumpForce = 24f;

    [SerializeField]
    private GameLogicScript logicScript;

    [SerializeField]
    public AudioSource playerJump;

    public int timeScore;
    public int playerScore;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // This copy is made before the increment below, so playerScore trails timeScore by one
        // frame.
        playerScore = timeScore;


        if (logicScript.playerDead == false)
        {
            if(logicScript.Timer == 0f)
            {
                timeScore++;
            }




            // Space or W starts a jump only while the floor detector reports ground, by setting
            // the upward velocity to 24.
            if ((Input.GetKeyDown(KeyCode.Space) && floorScript.isGrounded == true) || Input.GetKeyDown(KeyCode.W) && floorScript.isGrounded == true)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpForce);
                playerJump.Play();
            }


            // Releasing the key while rising halves the upward speed, so a short tap gives a lower
            // jump; for example, 10 becomes 5.
            if ((Input.GetKeyUp(KeyCode.Space) && rb.velocity.y > 0) || Input.GetKeyUp(KeyCode.W) && rb.velocity.y > 0)
            {
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y * 0.5f);
            }
        }
    }
}
