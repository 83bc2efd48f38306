/*
 * Animates the stage completion screen. It shows a star arrangement matching
 * Rating_Manager.earned_stars and counts the displayed coins up to Rating_Manager.earned_coins.
 * Awake hides all five stars, and OnEnable shows stars and counts coins only on the first enable
 * with at least one star.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class complete_screen_rating_stars : MonoBehaviour
{
    public GameObject earned_coins_text,large_star,medium_Star_1,medium_Star_2,small_Star_1,small_Star_2;
    int earned_coins;
    float increment,displayed_coins;
    /// <summary>
    /// Keeps the effect from repeating when the screen is enabled again.
    /// </summary>
    bool flag_played = false;
    // Start is called before the first frame update
    void Awake()
    {
        large_star.SetActive(false);
        medium_Star_1.SetActive(false);
        medium_Star_2.SetActive(false);
        small_Star_1.SetActive(false);
        small_Star_2.SetActive(false);
    }
   void OnEnable()
    {
        if (!flag_played && Rating_Manager.earned_stars>0)
        {
            flag_played = true;
        eval_rating_stars();

        earned_coins = Rating_Manager.earned_coins;
        // Each step adds 3% of the total, so counting takes about 34 steps; for 100 coins it shows
        // 0, 3, 6 and so on.
        increment = 0.03f * earned_coins;
        StartCoroutine(coins_incrementor());

        }
    }

    IEnumerator coins_incrementor()
    {
        // Realtime waits keep the count running even when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.7f);
        gameObject.GetComponent<AudioSource>().Play();
        // With zero earned coins the loop never runs, and the text goes straight to 0.
        while (displayed_coins < earned_coins)
        {
            displayed_coins += increment;
             earned_coins_text.GetComponent<UnityEngine.UI.Text>().text = ((int)displayed_coins).ToString();
            yield return new WaitForSecondsRealtime(0.001f);
        }
        // The last step can overshoot (34 steps of 3 reach 102), so the exact amount is written at
        // the end.
        earned_coins_text.GetComponent<UnityEngine.UI.Text>().text = earned_coins.ToString();
        StopCoroutine("coins_incrementor()");
    }
    private void eval_rating_stars()
        {
            // Zero stars shows nothing. With 3 stars or 1 star, the middle star of the row is
            // moved to the large star's spot to keep the row centered.
            switch (Rating_Manager.earned_stars)
            {
                case 5:  
                large_star.SetActive(true);
                medium_Star_1.SetActive(true);
                medium_Star_2.SetActive(true);
                small_Star_1.SetActive(true);
                small_Star_2.SetActive(true);
                break;
                case 4:
                medium_Star_1.transform.position = new Vector3(-50.0f, 50.0f, 0.0f);
                medium_Star_1.SetActive(true);

                medium_Star_2.transform.position = new Vector3(50.0f, 50.0f, 0.0f);
                medium_Star_2.SetActive(true);

                small_Star_1.transform.position = new Vector3(-135, 40, 0);
                small_Star_1.SetActive(true);

                small_Star_2.transform.position = new Vector3(135, 40, 0);
                small_Star_2.SetActive(true);
                break;
                case 3:
                medium_Star_2.transform.position = large_star.transform.position;
                medium_Star_2.SetActive(true);
                small_Star_1.transform.position = new Vector3(-85, 50, 0);
                small_Star_1.SetActive(true);

                small_Star_2.transform.position = new Vector3(85, 50, 0);
                small_Star_2.SetActive(true);
                break;
                case 2:
                small_Star_1.transform.position = new Vector3(-35, 40, 0);
                small_Star_1.SetActive(true);

                small_Star_2.transform.position = new Vector3(35, 40, 0);
                small_Star_2.SetActive(true);
                break;
                case 1:
                small_Star_2.transform.position = large_star.transform.position;
                small_Star_2.SetActive(true);
                break;

            }
        }

}
