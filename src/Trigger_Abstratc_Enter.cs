/*
 * Sets and clears a Demo_Events_manager's per-box trigger flags as objects named BoundingBox_1 to
 * BoundingBox_3 enter and leave this object's 2D trigger. Drag and Drop read those flags to choose
 * between snapping a box and sending it home.
 */
using UnityEngine;

public class Trigger_Abstratc_Enter : MonoBehaviour
{
    public Demo_Events_manager paneltigger;

    void Start()
    {

    }

    /// <summary>
    /// Matching is by collider name; any other collider is ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D colider)
    {

        switch (colider.name)
        {
            case "BoundingBox_1":
                paneltigger.bndngBx_1_Triggr = true;
                break;
            case "BoundingBox_2":
                paneltigger.bndngBx_2_Triggr = true;
                break;
            case "BoundingBox_3":
                paneltigger.bndngBx_3_Triggr = true;
                break;
        }
    }

    void OnTriggerExit2D(Collider2D colider)
    {

        switch (colider.name)
        {
            case "BoundingBox_1":
                paneltigger.bndngBx_1_Triggr = false;
                break;
            case "BoundingBox_2":
                paneltigger.bndngBx_2_Triggr = false;
                break;
            case "BoundingBox_3":
                paneltigger.bndngBx_3_Triggr = false;
                break;
        }
    }
}
