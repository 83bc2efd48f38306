/*
 * Reports 2D trigger overlaps with three named bounding boxes to the EventManager on a linked
 * object. Each box sets its own flag on entry and clears it on exit, so the flags track current
 * contact.
 */
using UnityEngine;

public class TriggerAbsrtctPanelScript : MonoBehaviour {

    public GameObject ManageDragandDropObject;
    private EventManager paneltigger;

    // Use this for initialization
    void Start () {
        // Cached once here because both trigger handlers write through it; a trigger before Start
        // would find it null.
        paneltigger = ManageDragandDropObject.GetComponent<EventManager>();
    }
	
	void OnTriggerEnter2D (Collider2D colider) {
		// Matched by collider name; colliders with other names leave every flag unchanged.
		switch(colider.name) 
        {
            case("BoundingBox_1"):
                paneltigger.bndngBx_1_Triggr = true;
                break;
            case ("BoundingBox_2"):
                paneltigger.bndngBx_2_Triggr = true;
                break;
            case ("BoundingBox_3"):
                paneltigger.bndngBx_3_Triggr = true;
                break;
            default:
                break;
        }
    }

    void OnTriggerExit2D(Collider2D colider)
    {
        // Clears the same flag that OnTriggerEnter2D set for this box.
        switch (colider.name)
        {
            case ("BoundingBox_1"):
                paneltigger.bndngBx_1_Triggr = false;
                break;
            case ("BoundingBox_2"):
                paneltigger.bndngBx_2_Triggr = false;
                break;
            case ("BoundingBox_3"):
                paneltigger.bndngBx_3_Triggr = false;
                break;
            default:
                break;
        }
    }
}
