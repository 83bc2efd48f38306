/*
 * Keeps the player's progress in static fields and writes it to, or reads it from, one binary save
 * file in Unity's persistent data folder. save_GameData packs the current statics into a
 * serializable Game_Data object and overwrites the file. get_GameData runs once after the first
 * scene loads; if the file exists, it copies every saved field back into the statics. The
 * per-stage lists are indexed by level minus one and then by stage minus one, which is how the
 * other scripts read them. A nested binder limits which types deserialization may create.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;


/// <summary>
/// GAME MANAGER
/// </summary>
public static class Game_manager
{
    /// <summary>
    /// Starting coin balance, kept when no save file is loaded.
    /// </summary>
    public static int wallet = 350;
    public static int stage_number = 1,level_number = 1;//initialized within while instantiating level select button
    public static bool demo_flag = false;


    /// <summary>
    /// Each of these nested lists holds one inner list per level; other scripts grow them as levels
    /// and stages are first played.
    /// </summary>
    public static List<List<int>> stage_count = new List<List<int>>();
    public static List<List<float>> stage_rating = new List<List<float>>();
    public static List<List<float>> stage_time = new List<List<float>>();
    public static List<List<float>> stage_elapsed_time = new List<List<float>>();
    /// <summary>
    /// A new game starts with one level whose list already holds the value 1.
    /// </summary>
    public static List<List<int>> unlocked_stages = new List<List<int>> { new List<int> { 1 } };
    public static List<List<int>> stage_coins = new List<List<int>>();
    public static List<List<float>> sum_stage_time = new List<List<float>>();
    public static List<int> Is_LevelComplete = new List<int>();

    
    
    /// <summary>
    /// Static initializers run in textual order, so this line must stay below the list fields or it
    /// would capture nulls. It is replaced on every save and load.
    /// </summary>
    public static Game_Data game_data = new Game_Data(wallet,level_number,stage_number,stage_count,stage_rating,stage_time,stage_elapsed_time,unlocked_stages,stage_coins,sum_stage_time,Is_LevelComplete,demo_flag);
    public static void save_GameData()
    {
        // The constructor stores the list references themselves, so this snapshot shares its lists
        // with the statics, and later edits to the statics show up in game_data too.
        game_data = new Game_Data(wallet,level_number,stage_number,stage_count,stage_rating,stage_time,stage_elapsed_time,unlocked_stages,stage_coins,sum_stage_time,Is_LevelComplete,demo_flag);

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any earlier save, so each save writes the whole state.
        FileStream fs = File.Create(UnityEngine.Application.persistentDataPath + "/app_data.gd");
        bf.Serialize(fs,game_data);
        fs.Close();
    }

    
        /// <summary>
        /// Unity calls this once per launch, after the first scene has loaded; code that reads the
        /// statics before then sees the defaults above.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        public static void get_GameData()
        {
        
            try
            {
            if (File.Exists(UnityEngine.Application.persistentDataPath + "/app_data.gd"))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // With this binder, any type not on the allowed list aborts the load with a
                    // SerializationException.
                    bf.Binder = new Game_Data_Binder();
                    using FileStream fs = File.Open(UnityEngine.Application.persistentDataPath + "/app_data.gd", FileMode.Open);

                    game_data = (Game_Data)bf.Deserialize(fs);
                    fs.Close();

                    // These assignments replace the statics' list objects with the deserialized
                    // ones rather than filling the old lists.
                    wallet = game_data.wallet;
                    level_number = game_data.level_nmbr;
                    stage_number = game_data.stage_nmbr;
                    stage_count = game_data.stage_count;
                    stage_rating = game_data.stage_rating;
                    stage_time = game_data.stage_time;
                    stage_elapsed_time = game_data.stage_elapsed_time;
                    unlocked_stages = game_data.unlocked_stages;
                    stage_coins = game_data.stage_coins;
                    sum_stage_time = game_data.sum_stage_time;
                    Is_LevelComplete = game_data.Is_LevelComplete;
                    demo_flag = game_data.demo_flag;

                }
            }
            catch (Exception e)
            {
                // Any failure, including a file whose layout no longer matches Game_Data, is only
                // logged and leaves the current values in place.
                Debug.Log("Exception in get_gamedata method                  "+e.Message);
            }
            
        }

    //Only the types of the saved game data may be read back from the save file
    sealed class Game_Data_Binder : SerializationBinder
    {
        /// <summary>
        /// Types are compared exactly, so array element types are unwrapped first, but a generic
        /// list must match one of these entries exactly.
        /// </summary>
        static readonly Type[] allowed_types =
        {
            typeof(Game_Data),
            typeof(int),
            typeof(float),
            typeof(List<int>),
            typeof(List<float>),
            typeof(List<List<int>>),
            typeof(List<List<float>>),
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // The assembly name is ignored; a name that Type.GetType cannot resolve gives null and
            // is rejected below.
            Type type = Type.GetType(typeName);
            Type element = type;
            // An array type such as int[][] is reduced to int, so arrays of an allowed type pass.
            while (element != null && element.IsArray)
            {
                element = element.GetElementType();
            }
            if (element == null || Array.IndexOf(allowed_types, element) < 0)
            {
                throw new SerializationException("Unexpected type in game data: " + typeName);
            }
            return type;
        }
    }


}


/// <summary>
/// Its field names and types form the save file layout, so renaming or retyping them stops older
/// files from loading.
/// </summary>
[Serializable]
public class Game_Data
{
    public int wallet;
    public int stage_nmbr;
    public int level_nmbr;
    public bool demo_flag;

    public List<List<int>> unlocked_stages = new List<List<int>>();
    public List<List<int>> stage_coins = new List<List<int>>();
    /// <summary>
    /// These and stage_count have no initializer and take whatever the constructor passes.
    /// </summary>
    public List<List<float>> stage_rating,stage_time,stage_elapsed_time;
    public List<List<float>> sum_stage_time = new List<List<float>>();
    public List<List<int>> stage_count;
    public List<int> Is_LevelComplete = new List<int>();

    //Constructor
    public Game_Data(int wallet, int level_nmbr, int stage_nmbr, List<List<int>> stage_count, List<List<float>> stage_rating, List<List<float>> stage_time, List<List<float>> stage_elapsed_time, List<List<int>> unlocked_stages, List<List<int>> stage_coins, List<List<float>> sum_stage_time, List<int> Is_LevelComplete,bool demo_flag)
    {
        this.wallet = wallet;
        this.level_nmbr = level_nmbr;
        this.stage_nmbr = stage_nmbr;
        this.stage_count = stage_count;
        this.stage_rating = stage_rating;
        this.stage_time = stage_time;
        this.stage_elapsed_time = stage_elapsed_time;
        this.unlocked_stages = unlocked_stages;
        this.stage_coins = stage_coins;
        this.sum_stage_time = sum_stage_time;
        this.Is_LevelComplete = Is_LevelComplete;
        this.demo_flag = demo_flag;
    }
}
