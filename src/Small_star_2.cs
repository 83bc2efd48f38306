/*
 * Plays this object's AudioSource when Small_Star_2 is invoked on it.
 */
using UnityEngine.UI;
using UnityEngine;
public class Small_star_2 : MonoBehaviour
{
	private void Small_Star_2()
	{
		gameObject.GetComponent<AudioSource>().Play();

	}
}
