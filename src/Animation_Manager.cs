/*
 * Shows and hides the completion animations for three bounding boxes and one abstract target,
 * chosen by the names "BB1_centre", "BB2_centre", "BB3_centre" and "Abstract_centre".
 * Anim_On_Complete moves a box's animator object just below its box and activates it, and Disable
 * deactivates the same object. Both methods ignore any other name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Animation_Manager : MonoBehaviour {

    public Animator on_complete_Abstrct_Anim;
    public Animator on_complete_BB1_Anim;
    public Animator on_complete_BB2_Anim;
    public Animator on_complete_BB3_Anim;


    public GameObject BoundingBox_1;
    public GameObject BoundingBox_2;
    public GameObject BoundingBox_3;

    public void Anim_On_Complete(string name) {
        switch (name)
        {
        case "BB1_centre":
                // The animation goes 48 units below the box; a box at (100, 200, 0) puts its
                // animation at (100, 152, 0).
                on_complete_BB1_Anim.gameObject.transform.position = BoundingBox_1.transform.position + new Vector3(0, -48);
                on_complete_BB1_Anim.gameObject.SetActive(true);
                break;

        case "BB2_centre":
                on_complete_BB2_Anim.gameObject.transform.position = BoundingBox_2.transform.position + new Vector3(0, -48);
                on_complete_BB2_Anim.gameObject.SetActive(true);
                break;

        case "BB3_centre":
                on_complete_BB3_Anim.gameObject.transform.position = BoundingBox_3.transform.position + new Vector3(0, -48);
                on_complete_BB3_Anim.gameObject.SetActive(true);
                break;

        case "Abstract_centre":
                // The abstract animation keeps whatever position it already has and is only
                // switched on.
                on_complete_Abstrct_Anim.gameObject.SetActive(true);
                break;
        }
    }

    public void Disable(string name) {
        switch (name)
        {
            case "BB1_centre":
                on_complete_BB1_Anim.gameObject.SetActive(false);
                break;

            case "BB2_centre":
                on_complete_BB2_Anim.gameObject.SetActive(false);
                break;

            case "BB3_centre":
                on_complete_BB3_Anim.gameObject.SetActive(false);
                break;

            case "Abstract_centre":
                on_complete_Abstrct_Anim.gameObject.SetActive(false);
                break;
        }
    }

    public void Play_Audio() {
        // Plays the AudioSource on this same GameObject, so one must be attached.
        gameObject.GetComponent<AudioSource>().Play();
    }
}
