/*
 * Shows its own object and writes the given score into pointsText as the best score.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Text pointsText;

    public void ScoreCount(int Score)
    {
        this.gameObject.SetActive(true);

        pointsText.text = "Your Best Score is: " + Score.ToString();
    }
}
