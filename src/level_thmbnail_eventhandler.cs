/*
 * Opens the stats screen or the stages screen for the clicked level thumbnail, depending on which
 * EventManager flag is set. The GameObject's name must be a 0-based integer. It is parsed and
 * stored as a 1-based level, so a thumbnail named "4" selects level 5. A non-numeric name makes
 * int.Parse throw before any screen opens.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class level_thmbnail_eventhandler : MonoBehaviour, IPointerClickHandler {

    public GameObject stages_Screen;
    public GameObject stats_screen;
    public GameObject level_screen;

    public void OnPointerClick(PointerEventData eventData)
    {
        // The click sound comes from an AudioSource on the parent object.
        transform.parent.GetComponent<AudioSource>().Play();
        Stages_screen_manager.level_to_show = int.Parse(gameObject.name) + 1;
        if (EventManager.stats)
        {
            level_screen.SetActive(false);
            GameObject obj = Instantiate(stats_screen);
            obj.GetComponent<stats_screen_manager>().level_screen = level_screen;
        }
        else if (EventManager.stages)
        {
            level_screen.SetActive(false);
            GameObject obj = Instantiate(stages_Screen);
            obj.GetComponent<Stages_screen_manager>().level_screen = level_screen;
        }
        

    }

   


}
