/*
 * Keeps the camera's view at a 9:16 portrait ratio by shrinking its viewport between centered
 * bars, and clears the whole screen to black before each cull outside the editor.
 */
using UnityEngine;

public class Restrict_AspectRatio : MonoBehaviour
{
    private int ScreenSizeX = 0;
    private int ScreenSizeY = 0;

    private void RescaleCamera()
    {
        // Skips the work while the window size is unchanged since the last rescale.
        if (Screen.width == ScreenSizeX && Screen.height == ScreenSizeY)
        {
            return;
        }
        float target_aspect = 9.0f / 16.0f;
        float window_aspect = (float)Screen.width / (float)Screen.height;
        float scaleheight = window_aspect / target_aspect;

        Camera camera = gameObject.GetComponent<Camera>();
        // A 1080 by 2400 window gives 0.45 / 0.5625 = 0.8, so the view uses 80% of the height with
        // 10% bars above and below. A wider window gets side bars instead.
        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }

        ScreenSizeX = Screen.width;
        ScreenSizeY = Screen.height;
    }
    private void OnPreCull()
    {
        if (Application.isEditor) return;
        Rect camera_rect = Camera.main.rect;

        // A full-screen rect lets the clear black out the bars; the view rect is then put back.
        Camera.main.rect = new Rect(0, 0, 1, 1);
        GL.Clear(true, true, Color.black);
        Camera.main.rect = camera_rect;

    }



    // Start is called before the first frame update
    void Start()
    {
        RescaleCamera();

    }

    // Update is called once per frame
    void Update()
    {
        RescaleCamera();
    }
}
