/*
 * Plays this object's AudioSource when Small_Star_1 is invoked on it.
 */
using UnityEngine;
using UnityEngine.UI;
public class Small_star_1 : MonoBehaviour
{
	private void Small_Star_1()
	{
		gameObject.GetComponent<AudioSource>().Play();
	}
}
