/*
 * Plays this object's AudioSource when Medium_Star_2 is invoked on it.
 */
using UnityEngine;
using UnityEngine.UI;
public class Medium_star_2 : MonoBehaviour
{
	private void Medium_Star_2()
	{
		gameObject.GetComponent<AudioSource>().Play();
	}
}
