/*
 * Holds hard-coded stage data (pictures, background colours and hint positions) in parallel tables
 * indexed [level][stage], plus a table of level names. Before the first scene loads, Unity runs
 * get_Info. It walks game_stages and joins the matching entries of the three tables into one
 * stages_info per stage, stored in stages_Info. The stage counts in game_stages drive that walk,
 * so the other two tables need at least as many entries per level, and extra entries are never
 * read.
 */
using System.Collections.Generic;
using UnityEngine;

public static class get_stages_info
{
    private static string aa = "woo", ab = "poo", ac = "foo", ad = "bends";
    private static string ba = "goo", bb = "boo", bc = "doo", bd = "yoo";
    private static string ca = "voo", cb = "tee", cc = "foo", cd = "rend";
    private static string da = "soo", db = "two", dc = "soo", dd = "sends";
    private static string ea = "loo", eb = "lots", ec = "soo", ed = "cends";
    private static string fa = "no", fb = "kee", fc = "two", fd = "bends";
    private static string ga = "ft", gb = "well", gc = "soo", gd = "tends";
    private static string ha = "to", hb = "hoo", hc = "doo", hd = "cends";
    private static string ia = "the", ib = "doo", ic = "stoo", id = "sends";
    private static string ja = "moo", jb = "nee", jc = "soo", jd = "rends";
    private static string ka = "aoo", kb = "deo", kc = "goo", kd = "deeds";
    private static string la = "foo", lb = "good", lc = "poo", ld = "beds";

    /// <summary>
    /// Index 0 is the tutorial. Every later name carries a leading space, which callers get along
    /// with the text.
    /// </summary>
    public static string[] level_name =
    {
        "Tutorial",
" Mildmeadows",
" Salmontern",
" Icycorner",
" Lightlake",
" Dullarea",
" Asddeak",
" Saltback",
" Ashlight",
" Criticalsea",
" Timevice",
" Antio",
" Maeface",
" Necromanchillian",
" Polywonk",
" Buzzylandsday"

    };

    /// <summary>
    /// The outer index is the level and the inner index is the stage. Each stage holds its
    /// picture, one colour string a pixel.
    /// </summary>
    public static List<List<string[]>> game_stages = new List<List<string[]>>()
    {
           new List<string[]>()
        {
            blank_picture(),
            blank_picture(),
            blank_picture(),
            blank_picture(),
            blank_picture()
        },
        
        new List<string[]>()
        {
            blank_picture(),
            blank_picture(),
            blank_picture(),
            blank_picture(),
            blank_picture()
        },
        
        new List<string[]>()
        {
            blank_picture(),
            blank_picture()
        }
    };
    
    
    /// <summary>
    /// The stages' pictures are missing art: each stage gets a blank placeholder picture of 432
    /// copies of one plain colour, the pixel count of levels 1 to 3.
    /// </summary>
    static string[] blank_picture()
    {
        string[] picture = new string[432];
        // Every pixel holds the same hex string, so a blank picture is all white.
        for (int i = 0; i < picture.Length; i++) picture[i] = "#ffffff";
        return picture;
    }

    /// <summary>
    /// Same [level][stage] layout as game_stages. Level 1 lists fifteen colours but has five stages
    /// there, so get_Info reads only "#5a5a8c" through "#00183a". ToLower keeps the hex strings in
    /// lower case. The last entry of level 0 is the name "cyan" rather than a hex code.
    /// </summary>
    public static List<List<string>> game_bgColor = new List<List<string>>()
    {
        new List<string>()
        {
            "#63a4ff",
            "#8ed3fd",
            "#a2eea2",
            "#00ff99".ToLower(),
            "cyan"
        },

        new List<string>()
        {
            "#5a5a8c".ToLower(),
            "#301c18".ToLower(),
            "#000015".ToLower(),
            "#006241".ToLower(),
            "#00183a".ToLower(),
            "#f5f678".ToLower(),
            "#fd7cdf".ToLower(),
            "#342f96".ToLower(),
            "#daccff".ToLower(),
            "#3ce9a9".ToLower(),
            "#d3c3b9".ToLower(),
            "#d878e1".ToLower(),
            "#9cf5bc".ToLower(),
            "#2e1967".ToLower(),
            "#f7aa9c".ToLower(),
        },
        
        new List<string>()
        {
            "#000000".ToLower(),
            "#555020".ToLower()
        }
    };

    /// <summary>
    /// Each stage has three hint positions, one for each box, all with z = 0. The [level][stage] layout must
    /// match game_stages.
    /// </summary>
    private static List<List<Vector3[]>> game_hints = new List<List<Vector3[]>>()
    {
        new List<Vector3[]>()
        {
            // Row order is stage order, so this array is game_hints[0][0]. It pairs with
            // game_stages[0][0] and game_bgColor[0][0] ("#63a4ff").
            new[] {new Vector3(1, 1.5f, 0), new Vector3(1, 1.5f, 0), new Vector3(1, 1.5f, 0)},
            new[] {new Vector3(1f, 2.5f, 0), new Vector3(1f, 2.5f, 0), new Vector3(1f, 2.5f, 0)},
            new[] {new Vector3(-3, 1.5f, 0), new Vector3(-3, 1.5f, 0), new Vector3(-3, 1.5f, 0)},
            new[] {new Vector3(-6f, 1.5f, 0), new Vector3(-0.5f, 1, 0), new Vector3(-0.5f, 1, 0)},
            new[] {new Vector3(0.2f, 1.5f, 0), new Vector3(0.2f, 1.5f, 0), new Vector3(0.2f, 1.5f, 0)}
        },
        
        new List<Vector3[]>()
        {
            new[] {new Vector3(1f, 2.2f, 0), new Vector3(2f, 1.5f, 0), new Vector3(2f, 1.5f, 0)},
            new[] {new Vector3(0.2f, 1.5f, 0), new Vector3(-0.3f, 1.55f, 0), new Vector3(-0.3f, 1.55f, 0)},
            new[] {new Vector3(3.5f, 2, 0), new Vector3(3.5f, 2, 0), new Vector3(3.5f, 2, 0)},
            new[] {new Vector3(0.7f, 1, 0), new Vector3(1.1f, 1, 0), new Vector3(1.1f, 1, 0)},
            new[] {new Vector3(2, 1, 0), new Vector3(2, 1, 0), new Vector3(2, 1, 0)}
        },
        
        new List<Vector3[]>()
        {
            new[] {new Vector3(3, 1.5f, 0), new Vector3(5, 1.5f, 0), new Vector3(6, 2, 0)},
            new[] {new Vector3(1, 2.5f, 0), new Vector3(1, 1.5f, 0), new Vector3(2.1f, 1.5f, 0)}
        }
    };
    
    /// <summary>
    /// Empty until get_Info fills it. get_Info only appends, so each call adds another full set of
    /// levels.
    /// </summary>
    public static List<List<stages_info>> stages_Info = new List<List<stages_info>>();
    
    /// <summary>
    /// Unity calls this once at startup, before the first scene loads, so stages_Info is filled
    /// before scene objects can read it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void get_Info()
    {
        for (int i = 0; i < game_stages.Count; i++)
        {
            List<stages_info> cur_level = new List<stages_info>();
            // The bound comes from game_stages alone. If game_bgColor or game_hints holds fewer
            // entries for this level, the list indexing below throws ArgumentOutOfRangeException.
            for (int j = 0; j < game_stages[i].Count; j++)
            {
                // For i = 1 and j = 4 this passes game_stages[1][4], colour "#00183a" and three
                // hints at (2, 1, 0).
                cur_level.Add(new stages_info(game_stages[i][j], game_bgColor[i][j], game_hints[i][j]));
            }
            stages_Info.Add(cur_level);
        }
    }
}
