/*
 * The public Large_star method plays the AudioSource on this same object.
 */
using UnityEngine.UI;
using UnityEngine;

public class large_star : MonoBehaviour
{
    public void Large_star()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }
}
