/*
 * Each time the shared Timer in GameLogicScript resets to 0, spawns one of three ground prefabs at
 * this object's x and a random height. One time in five it also spawns a coin 1.2 units above that
 * ground. The height is redrawn every frame but used only on a reset frame.
 */
using UnityEngine;

public class GroundSpawnScript : MonoBehaviour
{
    [SerializeField]
    private GameLogicScript logicScript;

    [SerializeField]
    private GameObject GroundTypeOne;

    [SerializeField]
    private GameObject GroundTypeTwo;

    [SerializeField]
    private GameObject GroundTypeThree;

    [SerializeField]
    private GameObject Coin;

    private float minHeight = -4;
    private float maxHeight = 3;

    float randomHeight;    

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // The float overload returns a value from -4 to 3. For example, -1.5 puts the ground at y
        // -1.5 and any coin at -0.3.
        randomHeight = Random.Range(minHeight,maxHeight);

        if(logicScript.Timer == 0f)
        {


            // The int overload excludes its max, so groundType is 1 to 3 and coinChance is 1 to 5;
            // only a 5 adds a coin.
            int groundType = Random.Range(1,4);

            int coinChance = Random.Range(1,6);

            if (groundType == 1)
            {
                
                if(coinChance == 5)
                {
                    Instantiate(Coin, new Vector2(transform.position.x, randomHeight + 1.2f), Quaternion.identity);
                }


                Instantiate(GroundTypeOne, new Vector2(transform.position.x, randomHeight), Quaternion.identity);
            }

            if (groundType == 2)
            {
                
                
                if(coinChance == 5)
                {
                    Instantiate(Coin, new Vector2(transform.position.x, randomHeight + 1.2f), Quaternion.identity);
                }

                Instantiate(GroundTypeTwo, new Vector2(transform.position.x, randomHeight), Quaternion.identity);
            }


            if (groundType == 3)
            {
                
                
                if(coinChance == 5)
                {
                    Instantiate(Coin, new Vector2(transform.position.x, randomHeight + 1.2f), Quaternion.identity);
                }

                Instantiate(GroundTypeThree, new Vector2(transform.position.x, randomHeight), Quaternion.identity);
            }




        }

    }
}
