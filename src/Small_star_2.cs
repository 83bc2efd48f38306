using UnityEngine.UI;
using UnityEngine;
public class Small_star_2 : MonoBehaviour
{
    public Small_star_2()
    {
	}

	/// <summary>
	/// Requires an AudioSource on this object. Play restarts the clip if it is already playing.
	/// </summary>
	private void Small_Star_2()
	{
		gameObject.GetComponent<AudioSource>().Play();

	}
}
