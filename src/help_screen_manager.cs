/*
 * Drives the help screen. It has a demo button that loads the demo scene behind a loading screen,
 * press and release visuals for that button, and a close action that reactivates
 * pause_cmplete_screen and removes this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class help_screen_manager : MonoBehaviour
{
    public GameObject loading_screen;
    public GameObject pause_cmplete_screen;
    public Sprite X_large_btn_on, X_large_btn;

    // Start is called before the first frame update
    void Start()
    {
            
    }
    public void Show_demo()
    {
        gameObject.GetComponent<AudioSource>().Play();
        StartCoroutine(Load_Scene("Demo_Scene"));
    }
    public void On_press(GameObject obj)
    {
                      
        // Only an object named demo_btn reacts: its first child shows the pressed sprite, and its
        // second child is hidden until release.
        switch (obj.name)
        {
            case "demo_btn":
                    obj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = X_large_btn_on;
                    obj.transform.GetChild(1).gameObject.SetActive(false);
                    break;
                    
        }
    }

    public void On_release(GameObject obj)
    {
                        
        switch (obj.name)
        {
            case "demo_btn":
                    obj.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = X_large_btn;
                    obj.transform.GetChild(1).gameObject.SetActive(true);
                    break;
                    
        }
    }

    IEnumerator Load_Scene(string sceneName)
    {
        Instantiate(loading_screen);
        // The realtime wait keeps the loading screen up for the set time even when the game is
        // paused.
        yield return new WaitForSecondsRealtime(Level_Manager.loading_wait);
        AsyncOperation asyncLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        while (!asyncLoad.isDone)
        {
            yield return null;
        }


    }

    public void close()
    {
        // If pause_cmplete_screen is unassigned, only this object is destroyed.
        if(pause_cmplete_screen != null)
        {
           pause_cmplete_screen.SetActive(true);
        }
        Destroy(gameObject);

    }


}
