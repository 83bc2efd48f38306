/*
 * Places up to three hint markers near the current stage's target points, and each hint narrows
 * the area around its target. Get_Hint splits a running hint number into a block and a step within
 * that block. It remaps the block through a once-shuffled order and reads that block's target from
 * Level_Manager.stage_info.hints. Set_hint picks the block's marker object, Get_Hint_pos picks a
 * position whose spread shrinks with each step, and Set_gameObj swaps the sprite, moves the marker
 * and shows it. The step counter lives in this component, so calls are expected in order within
 * each block.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Hint_manager : MonoBehaviour
{
    /// <summary>
    /// Set once the block order has been shuffled, so the shuffle happens only once per component
    /// lifetime.
    /// </summary>
    bool flag_Hint;
    /// <summary>
    /// Cycles 1, 2, 3 on successive Get_Hint calls, independent of the argument.
    /// </summary>
    int Hint_nmbr;  //max per stage hints count
    /// <summary>
    /// Maps a block number to a target index; Get_Hint's shuffle moves one entry to the front.
    /// </summary>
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
    
    public void Get_Hint(int stage,int Hint_Nmbr)
    {

        // Hints 1-3 fall in block 1, 4-6 in block 2 and 7-9 in block 3; for example, Hint_Nmbr 5
        // gives ceil(1.67) = 2. Above 9, the lookup below indexes past the three-entry list and
        // throws.
        int BB_Nmbr = (int)Mathf.Ceil(Hint_Nmbr/3f);//Block Number
        // Starting from 0, this gives 1, 2, 3, 1, 2, 3 across calls.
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
                // The integer overload excludes the upper bound, so this is 2 or 3. Moving it to
                // the front gives {2,1,3} or {3,1,2}, so the first block never targets point 1.
                int temp_Nmbr = UnityEngine.Random.Range(2,4);
                hint_sequence.Remove(temp_Nmbr);
                hint_sequence.Insert(0,temp_Nmbr);
                flag_Hint = true;


            }

           // Converts the block into the target index it is mapped to.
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
        
        // The inner switches all do the same thing; a step outside 1 to 3 leaves the marker
        // untouched.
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
    public Vector3 Get_Hint_pos(Vector3 actual_pos,int hint_count)
    {
        float min_x =0, max_x=0,min_y=0,max_y=0,hint_x=0,hint_y=0; //keeping variables 
        // Final coordinates are snapped to multiples of this size.
        float wall_width = 16.5f;//wall unit dimension in pixels (units)
        float align = 1/wall_width;//aligning unit value for wall

        switch (hint_count)
        {
            case 1:
             // First step: a random point within 49.5 units of the target, kept 66 units inside
             // the level bounds.
             min_x = actual_pos.x - 49.5f;//hint country bounds
             max_x = actual_pos.x + 49.5f;
             min_y = actual_pos.y - 49.5f;
             max_y = actual_pos.y + 49.5f;

            hint_x = UnityEngine.Random.Range(min_x,max_x);
            hint_y = UnityEngine.Random.Range(min_y,max_y);
            hint_x = Mathf.Clamp(hint_x,event_mngr.min_Bound_x+66f,event_mngr.max_Bound_x-66f);
            hint_y = Mathf.Clamp(hint_y,event_mngr.min_Bound_y+66f,event_mngr.max_Bound_y-66f);
            break;
            case 2:
             // Second step: a random point within 33 units, kept 33 units inside the bounds.
             min_x = actual_pos.x - 33f;//hint state bounds
             max_x = actual_pos.x + 33f;
             min_y = actual_pos.y - 33f;
             max_y = actual_pos.y + 33f;

             hint_x = UnityEngine.Random.Range(min_x,max_x);
             hint_y = UnityEngine.Random.Range(min_y,max_y);
             hint_x = Mathf.Clamp(hint_x,event_mngr.min_Bound_x+33f,event_mngr.max_Bound_x-33f);
             hint_y = Mathf.Clamp(hint_y,event_mngr.min_Bound_y+33f,event_mngr.max_Bound_y-33f);
            break;
            case 3:
             // Third step: the exact target, only clamped to the bounds. Any other count leaves
             // every value at zero and gives (0, 0, z).
             min_x = actual_pos.x ;//hint dist bounds
             max_x = actual_pos.x ;
             min_y = actual_pos.y;
             max_y = actual_pos.y ;

             hint_x = UnityEngine.Random.Range(min_x,max_x);
             hint_y = UnityEngine.Random.Range(min_y,max_y);
             hint_x = Mathf.Clamp(hint_x,event_mngr.min_Bound_x,event_mngr.max_Bound_x);
             hint_y = Mathf.Clamp(hint_y,event_mngr.min_Bound_y,event_mngr.max_Bound_y);
            break;
        }

        // Rounds to the nearest multiple of 16.5; for example, 40 / 16.5 = 2.42 rounds to 2, which
        // gives back 33.
        return new Vector3(Mathf.Round(hint_x*align)/align,Mathf.Round(hint_y * align)/align,actual_pos.z);
    }

    public GameObject Set_gameObj(GameObject obj,Vector3 pos,int hint_count)
    {
        // The sprite depends on the step; any other step keeps the current sprite but still moves
        // and shows the object.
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
