/*
 * Clicking a stage button plays the parent's sound and stores the chosen level and the stage
 * parsed from the button's name. It then shows a loading object, waits, and loads Game_Scene
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class event_handler : MonoBehaviour, IPointerClickHandler
{
    public GameObject loading;

    public void OnPointerClick(PointerEventData eventData)
    {
        transform.parent.GetComponent<AudioSource>().Play();
        Level_Manager.current_level = Stages_screen_manager.level_to_show;
        // A button named "0" picks stage 1; a non-numeric name makes int.Parse throw.
        Level_Manager.current_stage = int.Parse(name) + 1;


        StartCoroutine(Load_Scene("Game_Scene"));
    }

    IEnumerator Load_Scene(string sceneName)
    {
        GameObject obj = Instantiate(loading);
        yield return new WaitForSecondsRealtime(Level_Manager.loading_wait);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

}
