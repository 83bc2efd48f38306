/*
 * Data holder that stores one stage's abstract text lines, its background colour string and its
 * hint positions, as passed in.
 */
using UnityEngine;

public class stages_info
{
    public string[] stage_abstract;
    public string bgColor;
    public Vector3[] hints;


    public stages_info(string[] stage_abstract, string bgColor, Vector3[] hints)
    {
        this.stage_abstract = stage_abstract;
        this.bgColor = bgColor;
        this.hints = hints;

    }
}
