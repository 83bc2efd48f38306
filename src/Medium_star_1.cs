/*
 * Plays this object's AudioSource when Medium_Star_1 is invoked on it.
 */
using UnityEngine.UI;
using UnityEngine;

public class Medium_star_1 : MonoBehaviour
{
	void Medium_Star_1()
	{
        gameObject.GetComponent<AudioSource>().Play();
    }
}
