using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Places hint markers whose position gets more precise with each hint for a block.
/// </summary>
public class Hint_manager : MonoBehaviour
{
    bool flag_Hint;
    /// <summary>
    /// Cycles 1, 2, 3; it sets both the marker precision and the sprite.
    /// </summary>
    int Hint_nmbr;  //max per stage hints count
    List<int> hint_sequence = new List<int> {1,2,3};
    public EventManager event_mngr; 
    public GameObject Hint_1;
    public GameObject Hint_2;
    public GameObject Hint_3;
    public Sprite hint_3x;
    public Sprite hint_2x;
    public Sprite hint_1x;


    

    
    // Start is called before the first frame update
    void Start()
    {
        flag_Hint = false;
    }
    
    /// <summary>
    /// Hint_Nmbr maps to a block: 1-3 go to block 1, 4-6 to block 2, 7-9 to block 3. For example
    /// 5/3 rounds up to 2.
    /// </summary>
    public void Get_Hint(int level,int Hint_Nmbr)
    {

        int BB_Nmbr = (int)Mathf.Ceil(Hint_Nmbr/3f);//Block Number
        if (Hint_nmbr < 3)//total hints per stage
        {
            Hint_nmbr++;
        }
        else
        {
            Hint_nmbr = 1;
        }
            if (!flag_Hint)
            {
                // Range with ints excludes the max, so this picks 2 or 3. On the first hint that
                // block moves to the front of the order, which stays fixed afterwards.
                int temp_Nmbr = UnityEngine.Random.Range(2,4);
                hint_sequence.Remove(temp_Nmbr);
                hint_sequence.Insert(0,temp_Nmbr);
                flag_Hint = true;


            }

           // Maps the requested block through the shuffled order before reading its hint position.
           BB_Nmbr = hint_sequence[BB_Nmbr - 1];
            switch (BB_Nmbr)
            {
                case 1:
                Set_hint(Level_Manager.stage_info.hints[BB_Nmbr-1], BB_Nmbr, Hint_nmbr);
                break;
                case 2:
                    Set_hint(Level_Manager.stage_info.hints[BB_Nmbr-1],BB_Nmbr,Hint_nmbr);
                break;
                case 3:
                    Set_hint(Level_Manager.stage_info.hints[BB_Nmbr-1],BB_Nmbr,Hint_nmbr);
                break;

                default:
                    break;
            }





    }
    public void Set_hint(Vector3 tempVector, int BB_Nmbr, int Hint_nmbr)
    {
        
        switch (BB_Nmbr)
        {
            case 1:
            switch(Hint_nmbr)
                {
                    case 1:
                    Hint_1 = Set_gameObj(Hint_1, Get_Hint_pos( tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                    case 2:
                    Hint_1 = Set_gameObj(Hint_1, Get_Hint_pos(tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                    case 3:
                    Hint_1 = Set_gameObj(Hint_1, Get_Hint_pos(tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                }
            break;
            case 2:
            switch (Hint_nmbr)
                {
                    case 1:
                   Hint_2 =  Set_gameObj(Hint_2, Get_Hint_pos(tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                    case 2:
                    Hint_2 = Set_gameObj(Hint_2, Get_Hint_pos(tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                    case 3:
                    Hint_2 = Set_gameObj(Hint_2, Get_Hint_pos(tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                }
            break;
            case 3:
            switch (Hint_nmbr)
                {
                    case 1:
                    Hint_3 = Set_gameObj(Hint_3, Get_Hint_pos(tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                    case 2:
                    Hint_3 = Set_gameObj(Hint_3, Get_Hint_pos(tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                    case 3:
                    Hint_3 = Set_gameObj(Hint_3, Get_Hint_pos(tempVector, Hint_nmbr), Hint_nmbr);
                    break;
                }
            break;
        }
    }
    /// <summary>
    /// Returns a random point near actual_pos: within 49.5 units for the first hint, 33 for the
    /// second, and exact for the third. The point is clamped inside the event manager bounds and
    /// snapped to the 16.5-unit wall grid.
    /// </summary>
    public Vector3 Get_Hint_pos(Vector3 actual_pos,int hint_count)
    {
        float x =0, x1=0,y=0,y1=0,m=0,n=0; //keeping variables 
        float wall_width = 16.5f;//wall unit dimension in pixels (units)
        float align = 1/wall_width;//aligning unit value for wall

        switch (hint_count)
        {
            case 1:
             x = actual_pos.x - 49.5f;//hint country bounds
             x1 = actual_pos.x + 49.5f;
             y = actual_pos.y - 49.5f;
             y1 = actual_pos.y + 49.5f;

            m = UnityEngine.Random.Range(x,x1);
            n = UnityEngine.Random.Range(y,y1);
            m = Mathf.Clamp(m,event_mngr.min_Bound_x+66f,event_mngr.max_Bound_x-66f);
            n = Mathf.Clamp(n,event_mngr.min_Bound_y+66f,event_mngr.max_Bound_y-66f);
            break;
            case 2:
             x = actual_pos.x - 33f;//hint state bounds
             x1 = actual_pos.x + 33f;
             y = actual_pos.y - 33f;
             y1 = actual_pos.y + 33f;

             m = UnityEngine.Random.Range(x,x1);
             n = UnityEngine.Random.Range(y,y1);
             m = Mathf.Clamp(m,event_mngr.min_Bound_x+33f,event_mngr.max_Bound_x-33f);
             n = Mathf.Clamp(n,event_mngr.min_Bound_y+33f,event_mngr.max_Bound_y-33f);
            break;
            case 3:
             x = actual_pos.x ;//hint dist bounds
             x1 = actual_pos.x ;
             y = actual_pos.y;
             y1 = actual_pos.y ;

             m = UnityEngine.Random.Range(x,x1);
             n = UnityEngine.Random.Range(y,y1);
             m = Mathf.Clamp(m,event_mngr.min_Bound_x,event_mngr.max_Bound_x);
             n = Mathf.Clamp(n,event_mngr.min_Bound_y,event_mngr.max_Bound_y);
            break;
        }

        // Snaps to the nearest multiple of 16.5, e.g. 40 becomes round(2.42)*16.5 = 33.
        return new Vector3(Mathf.Round(m*align)/align,Mathf.Round(n * align)/align,actual_pos.z);
    }

    /// <summary>
    /// Shows the marker at pos, with a sprite that gets narrower as hint_count rises.
    /// </summary>
    public GameObject Set_gameObj(GameObject obj,Vector3 pos,int hint_count)
    {
        switch (hint_count)
        {
            case 1:
                obj.GetComponent<SpriteRenderer>().sprite = hint_3x;
                break;
                case 2:
                obj.GetComponent<SpriteRenderer>().sprite = hint_2x;
                break;
                case 3:
                obj.GetComponent<SpriteRenderer>().sprite = hint_1x;
                break;
            
        }
        obj.transform.position = pos;
        obj.SetActive(true);
        return obj;
    }
}
