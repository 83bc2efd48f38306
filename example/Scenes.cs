/*
 * Builds each scene in code when EngineHost asks for it by name. Every builder first makes a fresh
 * set of shared prefabs (Kit), then a camera, then the scene's scripts. Their fields are filled
 * either directly or, for private ones, by reflection through Set. Pointer input is wired by
 * adding Binding components through Bind and Button, which Player.Fire later matches by event
 * name. Objects made without a parent are roots. Objects switched Off exist so that script fields
 * can reference them, but they start hidden. The order of construction matters wherever one prefab
 * or object is stored into another's field.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The three scenes and their prefabs, built in code the way the engine would load them: objects
/// named as the scripts' switch cases read them, every field the scripts use set, and event
/// bindings as the inspector would hold them. Art is missing: sprites and clips are blank
/// placeholders with names.
/// </summary>
public static class Scenes
{
    /// <summary>The one mixer of the game, kept across scenes.</summary>
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Main_Mixer" };

    /// <summary>
    /// This must run before EngineHost.Start names the home scene, as Player.Start does.
    /// </summary>
    public static void Register()
    {
        // Each scene name is mapped to the method that builds it.
        EngineHost.Register("Home_menu_scene", Home);
        EngineHost.Register("Demo_Scene", Demo);
        EngineHost.Register("Game_Scene", Game);
    }

    // ---- building blocks ----

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // Passing false keeps the new object's local values as given instead of preserving a world
        // position. Builders call At afterwards to place the object.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject At(this GameObject go, float x, float y)
    {
        // This sets the world position, so a child's coordinates are absolute and not offsets from
        // its parent.
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Off(this GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        GameObject go = Make(name, parent, typeof(Text));
        go.GetComponent<Text>().text = text;
        return go;
    }

    static GameObject Sprited(string name, GameObject parent, string sprite)
    {
        GameObject go = Make(name, parent, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sprite = Art(sprite);
        return go;
    }

    static Sprite Art(string name)
    {
        // Every call makes a new sprite, so two Art calls with the same name give distinct objects
        // that share a name.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static GameObject Sounding(this GameObject go, string clip)
    {
        // The source is added to the same object, so one object carries one sound per Sounding
        // call.
        go.AddComponent<AudioSource>().clip = Clip(clip);
        return go;
    }

    static void Bind(GameObject on, string pointerEvent, UnityEngine.Object target, string method, UnityEngine.Object arg = null, string text = null)
    {
        // Each call adds its own Binding component. One object can therefore hold several bindings
        // for the same event, and Player.Fire calls every one of them.
        Binding b = on.AddComponent<Binding>();
        b.on = pointerEvent; b.target = target; b.method = method; b.arg = arg; b.text = text;
    }

    /// <summary>Press, release and click of a button, each handed the button itself.</summary>
    static void Button(GameObject button, UnityEngine.Object target, string press, string release, string click)
    {
        // Passing the button as arg makes Binding.Fire look for a one-parameter method and hand
        // the button to it. A null method name simply adds no binding for that event.
        if (press != null) Bind(button, "press", target, press, button);
        if (release != null) Bind(button, "release", target, release, button);
        if (click != null) Bind(button, "click", target, click, button);
    }

    /// <summary>Sets a field, private [SerializeField] ones too, as the scene file would.</summary>
    static void Set(object script, string field, object value)
    {
        // The field is looked up by exact name among instance fields, private ones included. A
        // misspelt name makes GetField return null, and the SetValue call then throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
    }

    static Sprite[] Arts(string prefix, int count)
    {
        Sprite[] arts = new Sprite[count];
        // Names run from prefix plus 0 upward; for example, Arts("demo_", 12) gives demo_0 to
        // demo_11.
        for (int i = 0; i < count; i++) arts[i] = Art(prefix + i);
        return arts;
    }

    // ---- prefabs ----

    class Kit
    {
        /// <summary>
        /// The Kit holds the prefabs of one scene build. Each scene builder calls Prefabs again, so
        /// no scene shares these objects with another.
        /// </summary>
        public GameObject loading, pixel, quit_dialog, not_qualified, watch_ad, all_hints_taken, network_error, avaiable_soon,
            settings_screen, help_screen, level_screen, stages_screen, stats_screen, level_start;
    }

    static Kit Prefabs()
    {
        Kit k = new Kit();
        k.loading = EngineHost.Prefab(Make("loading", null, typeof(Image)));
        k.pixel = EngineHost.Prefab(Make("pixel", null, typeof(RectTransform), typeof(Image)));
        k.quit_dialog = Dialog("quit_dialog", "quit", "not_quit", "feedback");
        k.not_qualified = Dialog("not_qualified", "ok", "play_again");
        k.network_error = Dialog("network_error", "ok");
        k.all_hints_taken = Dialog("all_hints_taken", "ok");
        k.avaiable_soon = Dialog("avaiable_soon", "ok");
        k.watch_ad = Dialog("watch_ad", "watch_ad", "ok");
        // Only watch_ad gets a reference to the network_error dialog.
        Dialog_Manager watch = k.watch_ad.GetComponent<Dialog_Manager>();
        watch.network_error = k.network_error;
        // With no argument set, this binding calls a zero-parameter Close.
        Bind(Make("close", k.watch_ad), "click", watch, "Close");
        // The order matters: Settings reads avaiable_soon, Help reads loading, and Levels reads
        // the stages and stats screens, so each of those is built before it is used.
        k.settings_screen = EngineHost.Prefab(Settings(k));
        k.help_screen = EngineHost.Prefab(Help(k));
        // A null home makes the close button call the stages manager's own close.
        k.stages_screen = EngineHost.Prefab(Stages(k, null));
        k.stats_screen = EngineHost.Prefab(Stats());
        k.level_screen = EngineHost.Prefab(Levels(k));
        GameObject start = Make("Level_Start", null, typeof(SpriteRenderer), typeof(Level_Start));
        // Clicking the Level_Start prefab calls On_Tap with no argument.
        Bind(start, "click", start.GetComponent<Level_Start>(), "On_Tap");
        k.level_start = EngineHost.Prefab(start);
        return k;
    }

    static GameObject Dialog(string name, params string[] buttons)
    {
        GameObject d = Make(name, null, typeof(Dialog_Manager)).Sounding("button_solid");
        Dialog_Manager dm = d.GetComponent<Dialog_Manager>();
        // Each button name serves as both the object's name and its label text. All three events
        // go to the dialog's manager, with the button object passed each time.
        foreach (string b in buttons) Button(Label(b, d, b), dm, "On_press", "On_Release", "On_Click");
        return EngineHost.Prefab(d);
    }

    static GameObject Settings(Kit k)
    {
        GameObject s = Make("settings_screen", null, typeof(settings_manager)).Sounding("button_solid");
        settings_manager sm = s.GetComponent<settings_manager>();
        sm.Main_Mixer = Mixer;
        sm.avaiable_soon = k.avaiable_soon;
        sm.oval_button_half_on = Art("oval_button_half_on"); sm.oval_button_half = Art("oval_button_half");
        sm.volume_on = Art("volume_on"); sm.toggle_on = Art("toggle_on"); sm.toggle_off = Art("toggle_off");
        sm.button_solid = Clip("button_solid"); sm.button_glass = Clip("button_glass");
        // The five buttons share one layout: a "button" sprite child and a "label" text child.
        foreach (string name in new[] { "update", "ad_free", "lite", "more", "rate_us" })
        {
            GameObject b = Make(name, s);
            Sprited("button", b, "oval_button_half");
            Label("label", b, name);
            // rate_us gets no On_Click binding; its click goes to a zero-argument Rate_Us instead.
            Button(b, sm, "On_Press", "On_Release", name == "rate_us" ? null : "On_Click");
            if (name == "rate_us") Bind(b, "click", sm, "Rate_Us");
        }
        foreach (string name in new[] { "volume_up", "volume_down" })
        {
            GameObject b = Make(name, s);
            Sprited("button", b, name);
            Label("label", b, name == "volume_up" ? "+" : "-");
            // The highlighted "on" child starts hidden.
            Sprited("on", b, name + "_on").Off();
            Button(b, sm, "On_Press", "On_Release", "Set_volume");
        }
        sm.notifications_toggle = Sprited("notification_toggle", s, "toggle_on");
        sm.vibration_toggle = Sprited("vibration_toggle", s, "toggle_on");
        sm.volume_toggle = Sprited("sound_toggle", s, "toggle_on");
        // Each toggle passes itself to toggle, so one method serves all three.
        foreach (GameObject t in new[] { sm.notifications_toggle, sm.vibration_toggle, sm.volume_toggle }) Bind(t, "click", sm, "toggle", t);
        sm.volume_level = Make("volume_level", s);
        // Ten volume bars sit under volume_level, all starting hidden.
        for (int i = 0; i < 10; i++) Sprited("bar_" + i, sm.volume_level, "volume_on").Off();
        GameObject cross = Make("cross", s);
        // The cross shares On_Click with the five buttons and passes itself.
        Bind(cross, "click", sm, "On_Click", cross);
        return s;
    }

    static GameObject Help(Kit k)
    {
        GameObject h = Make("help_screen", null, typeof(help_screen_manager)).Sounding("button_solid");
        help_screen_manager hm = h.GetComponent<help_screen_manager>();
        hm.loading_screen = k.loading;
        hm.X_large_btn_on = Art("X_large_btn_on"); hm.X_large_btn = Art("X_large_btn");
        GameObject demo = Make("demo_btn", h);
        Sprited("button", demo, "X_large_btn");
        Label("label", demo, "Demo");
        // Only press and release go to the shared handlers; the click calls a zero-argument
        // Show_demo.
        Button(demo, hm, "On_press", "On_release", null);
        Bind(demo, "click", hm, "Show_demo");
        Bind(Make("close", h), "click", hm, "close");
        return h;
    }

    /// <summary>The stage picker; in the home scene its close button hides it through home's Close_screen.</summary>
    static GameObject Stages(Kit k, home_screen_manager home)
    {
        // This is the thumbnail prefab that the stages screen keeps in stages_prefab. Its root
        // carries a Text and an event_handler.
        GameObject thumb = Make("stage_thumbnail", null, typeof(Text), typeof(event_handler));
        thumb.GetComponent<event_handler>().loading = k.loading;
        Make("thumbnail", thumb, typeof(Image));
        Label("number", thumb, "");
        Make("frame", thumb);
        GameObject stars = Make("stars", thumb);
        // The five stars start hidden.
        for (int i = 0; i < 5; i++) Sprited("star_" + i, stars, "star").Off();
        EngineHost.Prefab(thumb);

        GameObject s = Make("stages_screen", null, typeof(Stages_screen_manager));
        Stages_screen_manager sm = s.GetComponent<Stages_screen_manager>();
        sm.loading_screen = k.loading;
        sm.stages_prefab = thumb;
        sm.level_rating_stars = Make("level_rating_stars", s);
        for (int i = 0; i < 5; i++) Sprited("star_" + i, sm.level_rating_stars, "level_star").Off();
        sm.level_title = Label("level_title", s, "");
        // The button sound sits on the container, not on each thumbnail.
        sm.thumbnail_container = Make("thumbnail_container", s).Sounding("button_solid");
        foreach (string arrow in new[] { "swipe_arrow_next", "swipe_arrow_previous" })
        {
            // Each arrow passes its own name as the text argument. Binding.Fire then calls a
            // one-parameter Select_level with that string when the parameter is a string.
            Bind(Sprited(arrow, s, arrow), "click", sm, "Select_level", null, arrow);
        }
        GameObject close = Make("close", s);
        if (home == null) Bind(close, "click", sm, "close");
        else Bind(close, "click", home, "Close_screen", s);
        return s;
    }

    static GameObject Stats()
    {
        // This is the stats row prefab, with four text cells and five hidden stars.
        GameObject row = Make("stats_row", null);
        foreach (string cell in new[] { "stage", "time", "plays", "coins" }) Label(cell, row, "");
        GameObject stars = Make("stars", row);
        for (int i = 0; i < 5; i++) Sprited("star_" + i, stars, "star").Off();
        EngineHost.Prefab(row);

        GameObject s = Make("stats_screen", null, typeof(stats_screen_manager));
        stats_screen_manager sm = s.GetComponent<stats_screen_manager>();
        // The manager's stats_screen field points at its own root.
        sm.stats_screen = s;
        sm.stats_row_prefab = row;
        sm.star_statusbar_idle = Art("star_statusbar_idle"); sm.star_statusbar_active = Art("star_statusbar_active");
        sm.star_statusbar = Make("star_statusbar", s);
        // Unlike the other star rows, these five stars start visible with the idle sprite.
        for (int i = 0; i < 5; i++) Sprited("star_" + i, sm.star_statusbar, "star_statusbar_idle");
        sm.row_container = Make("row_container", s);
        // These two fields take Text components rather than objects.
        sm.coins_text = Label("coins_text", s, "").GetComponent<Text>();
        sm.level_text = Label("level_text", s, "").GetComponent<Text>();
        Bind(Make("close", s), "click", sm, "close");
        return s;
    }

    static GameObject Levels(Kit k)
    {
        // This is the level thumbnail prefab, with a count label and a lock sprite.
        GameObject thumb = Make("level_thumbnail", null, typeof(Image), typeof(level_thmbnail_eventhandler));
        Label("count", thumb, "");
        Sprited("lock", thumb, "lock");
        EngineHost.Prefab(thumb);

        GameObject l = Make("level_screen", null, typeof(level_screen_manager));
        level_screen_manager lm = l.GetComponent<level_screen_manager>();
        lm.levels_screen = l;
        // The level screen keeps the kit's stages and stats prefabs so that it can open them.
        lm.stages_screen = k.stages_screen;
        lm.stats_screen = k.stats_screen;
        lm.level_prefab = thumb;
        lm.level_thumbnail_container = Make("level_thumbnail_container", l).Sounding("button_solid");
        Bind(Make("close", l), "click", lm, "close");
        return l;
    }

    // ---- scenes ----

    static GameObject Camera()
    {
        GameObject cam = Make("Main Camera", null, typeof(Camera), typeof(Restrict_AspectRatio));
        // A camera at z -10 looks toward the objects placed at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    static void Home()
    {
        // The prefabs come first because the home manager's fields take them.
        Kit k = Prefabs();
        Camera();
        // The Initialization script gets the same Mixer that the settings screen uses.
        Make("Initialization", null, typeof(Initialization)).GetComponent<Initialization>().Main_Mixer = Mixer;
        GameObject h = Make("home", null, typeof(home_screen_manager)).Sounding("button_solid");
        home_screen_manager hm = h.GetComponent<home_screen_manager>();
        hm.quit = k.quit_dialog; hm.help_screen = k.help_screen; hm.level_screen = k.level_screen; hm.settings_screen = k.settings_screen;
        hm.button_solid = Clip("button_solid"); hm.button_glass = Clip("button_glass");
        hm.background_solid_color = Make("background_solid_color", h, typeof(Image));
        hm.loading_screen = Make("loading_screen", h, typeof(Image)).Off();
        // The play visuals are children of home at the play position, and the "on" variants start
        // hidden.
        hm.play_button = Sprited("play_button", h, "play_button").At(0, -100);
        hm.play_button_on = Sprited("play_button_on", h, "play_button_on").At(0, -100).Off();
        hm.play_highlights = Sprited("play_highlights", h, "play_highlights").At(0, -100);
        hm.stages_button_on_full = Sprited("stages_button_on_full", h, "round_button_on").At(-200, -400).Off();
        hm.settings_button_on_full = Sprited("settings_button_on_full", h, "round_button_on").At(0, -400).Off();
        hm.help_button_on_full = Sprited("help_button_on_full", h, "round_button_on").At(200, -400).Off();
        // The play button is a separate root with no Image, Text or collider, so Reachable always
        // lets it take pointer events by name.
        Button(Make("play", null).At(0, -100), hm, "On_Press", "On_Release", "On_Click");
        // The three round buttons are roots; their "on_full" highlights are home's children at the
        // same spots.
        Button(Sprited("round_button_stages", null, "round_button_stages").At(-200, -400), hm, "On_Press", "On_Release", "On_Click");
        Button(Sprited("round_button_settings", null, "round_button_settings").At(0, -400), hm, "On_Press", "On_Release", "On_Click");
        Button(Sprited("round_button_help", null, "round_button_help").At(200, -400), hm, "On_Press", "On_Release", "On_Click");

        GameObject mid = Make("stages_mid_screen", null, typeof(Select_Level)).Sounding("button_solid");
        Select_Level sl = mid.GetComponent<Select_Level>();
        sl.stages_midscreen = mid;
        sl.ovel_button_xlarge = Art("ovel_button_xlarge"); sl.ovel_button_xlarge_On = Art("ovel_button_xlarge_On");
        GameObject[] levels = new GameObject[3];
        string[] names = { "newbie_btn", "Talented_btn", "Senior_btn" };
        for (int i = 0; i < 3; i++)
        {
            // The three level buttons sit at y = 200, 50 and -100.
            levels[i] = Sprited(names[i], mid, "ovel_button_xlarge").At(0, 200 - 150 * i);
            Label("label", levels[i], names[i]);
            Button(levels[i], sl, "On_Press", "On_Release", "On_Click");
        }
        sl.newbie = levels[0]; sl.talented = levels[1]; sl.Senior = levels[2];
        Bind(Make("close", mid), "click", hm, "Close_screen", mid);
        // The stages screen is built with home, so its close calls home's Close_screen. It is then
        // hidden until Select_Level shows it.
        sl.stages_Screen = Stages(k, hm).Off();
        // The mid screen is hidden only after all its children are built; hiding it also makes
        // those children inactive in the hierarchy.
        mid.Off();
        // The target here is the GameObject itself. Binding.Fire finds SetActive with one bool
        // parameter and passes bool.Parse("true"), so clicking this label shows the mid screen.
        Bind(Make("select_level_btn", null, typeof(Text)), "click", mid, "SetActive", null, "true");
    }

    /// <summary>The picture, the three display panels, the trigger area and the three boxes below the picture.</summary>
    static GameObject[] Board(Type pictureScript, Type triggerScript, GameObject pixel, out GameObject trigger)
    {
        GameObject bg = Make("Background_Image", null, typeof(Image));
        GameObject panel = Make("MainAbstrctPanel", null, typeof(RectTransform), typeof(GridLayoutGroup)).At(0, -50);
        // Layout of the board: index 0 is the main panel, 1 to 3 the display panels, 4 to 6 the
        // bounding boxes and 7 the background.
        GameObject[] board = new GameObject[8];
        board[0] = panel;
        for (int i = 1; i <= 3; i++)
        {
            // The display panels sit at x = -200, 0 and 200, y = 490, each 160 by 160.
            board[i] = Make("DsplyBxPanel_" + i, null, typeof(RectTransform), typeof(GridLayoutGroup)).At(-400 + 200 * i, 490);
            ((RectTransform)board[i].transform).sizeDelta = new Vector2(160, 160);
        }
        // The picture script's object is named after its type, and its private fields are filled
        // by name through Set.
        MonoBehaviour picture = Make(pictureScript.Name, null, pictureScript).GetComponent<MonoBehaviour>();
        Set(picture, "MainAbstrctPanel", panel);
        for (int i = 1; i <= 3; i++) Set(picture, "DsplyBxPanel_" + i, board[i]);
        // pixelContainer gets the kit's pixel prefab, not an object placed in the scene.
        Set(picture, "pixelContainer", pixel);
        Set(picture, "Background_Image", bg);
        // The trigger area sits at the main panel's position, with a 594 by 792 collider.
        trigger = Make("picture_trigger", null, typeof(BoxCollider2D), triggerScript).At(0, -50);
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(594, 792);
        for (int i = 1; i <= 3; i++)
        {
            // The boxes sit at x = -200, 0 and 200, y = -560, each with a 99 by 99 collider.
            board[3 + i] = Sprited("BoundingBox_" + i, null, "bounding_box").At(-400 + 200 * i, -560);
            board[3 + i].AddComponent<BoxCollider2D>().size = new Vector2(99, 99);
        }
        board[7] = bg;
        return board;
    }

    /// <summary>Hands the board to the drag-and-drop manager, and binds each box's pointer down and drags.</summary>
    static void SetBoard(MonoBehaviour manager, GameObject[] board, UnityEngine.Object pressTarget, string press)
    {
        Set(manager, "MainAbstrctPanel", board[0]);
        for (int i = 1; i <= 3; i++)
        {
            GameObject box = board[3 + i];
            Set(manager, "DsplyBxPanel_" + i, board[i]);
            Set(manager, "BoundingBox_" + i, box);
            // Press goes to the caller's chosen handler, while the three drag events always go to
            // the manager, each with the box. The boxes have no release binding, so Player's drop
            // command only reaches Drop.
            Bind(box, "press", pressTarget, press, box);
            Bind(box, "begindrag", manager, "StartDrag", box);
            Bind(box, "drag", manager, "Drag", box);
            Bind(box, "enddrag", manager, "Drop", box);
        }
    }

    static void Demo()
    {
        Kit k = Prefabs();
        Camera();
        GameObject trigger;
        GameObject[] board = Board(typeof(Demo_Abstract), typeof(Trigger_Abstratc_Enter), k.pixel, out trigger);
        Demo_Events_manager dm = Make("Demo_Events_manager", null, typeof(Demo_Events_manager)).Sounding("bb_drop").GetComponent<Demo_Events_manager>();
        // The trigger script holds the demo manager itself.
        trigger.GetComponent<Trigger_Abstratc_Enter>().paneltigger = dm;
        // In the demo, pressing a box calls the manager's On_Click.
        SetBoard(dm, board, dm, "On_Click");
        dm.BB_Pick = Clip("bb_pick"); dm.BB_drop = Clip("bb_drop");
        dm.demo_sprites = Sprited("demo_sprites", null, "demo_0");
        // The sprite array holds twelve frames, demo_0 to demo_11.
        dm.demo_BB_sprites = Arts("demo_", 12);
        Bind(dm.demo_sprites, "click", dm, "tap_demo");
        // This field takes the Animator of a hidden object, while On_Complete_Animation takes the
        // object.
        dm.on_complete_BB1_Anim = Make("on_complete_BB1_Anim", null, typeof(Animator)).Off().GetComponent<Animator>();
        dm.On_Complete_Animation = Make("On_Complete_Animation", null, typeof(Animator));
        dm.Animation_click = Sprited("Animation_click", null, "animation_click").Off();
        Bind(dm.Animation_click, "click", dm, "On_Click", dm.Animation_click);
        dm.loading_screen = Make("loading_screen", null, typeof(Image)).Off();
    }

    static void Game()
    {
        Kit k = Prefabs();
        Camera();
        GameObject trigger;
        GameObject[] board = Board(typeof(abstractLayoutScript), typeof(TriggerAbsrtctPanelScript), k.pixel, out trigger);
        EventManager em = Make("EventManager", null, typeof(EventManager)).Sounding("bb_drop").GetComponent<EventManager>();
        // Unlike the demo, this trigger gets the manager's GameObject rather than the script.
        trigger.GetComponent<TriggerAbsrtctPanelScript>().ManageDragandDropObject = em.gameObject;
        // A click on the main panel calls a zero-argument reset_BB_Pos.
        Bind(board[0], "click", em, "reset_BB_Pos");
        em.hint_enabled = Art("hint_enabled"); em.hint_disbaled = Art("hint_disabled"); em.paused = Art("paused");
        em.completed = Art("completed"); em.resume = Art("resume"); em.next = Art("next");
        em.BB_Pick = Clip("bb_pick"); em.BB_drop = Clip("bb_drop");
        em.not_qualified = k.not_qualified; em.watch_ad = k.watch_ad; em.all_hints_taken_dialog = k.all_hints_taken;
        em.stages_screen = k.stages_screen; em.level_Screen = k.level_screen;
        em.CoinsCount = Label("CoinsCount", null, "").At(250, 600);
        em.tap_reset = Label("tap_reset", null, "Double tap to reset").At(0, 380).GetComponent<Text>();
        em.Animation_click = Sprited("Animation_click", null, "animation_click").Off();
        Bind(em.Animation_click, "click", em, "On_Click", em.Animation_click);
        em.On_Complete_Animation = Make("On_Complete_Animation", null, typeof(Animator));
        em.on_complete_BB1_Anim = Make("on_complete_BB1_Anim", null, typeof(Animator)).Off().GetComponent<Animator>();
        em.loading_screen = Make("loading_screen", null, typeof(Image)).Off();

        button_events_manager bm = Make("button_events_manager", null, typeof(button_events_manager)).GetComponent<button_events_manager>();
        // In the game, a box press goes to the button manager while its drags go to the event
        // manager.
        SetBoard(em, board, bm, "On_Press");
        GameObject back = Sprited("Back", null, "back_btn").At(-300, 600);
        em.hint = Sprited("Hint", null, "hint_enabled").At(300, 520).Sounding("hint");
        // Back and Hint send clicks to the event manager, and press and release to the button
        // manager, each passing the button.
        foreach (GameObject b in new[] { back, em.hint })
        {
            Bind(b, "click", em, "On_Click", b);
            Button(b, bm, "On_Press", "On_Release", null);
        }

        GameObject pause = em.pause_complete_screen = Make("pause_complete_screen", null);
        em.game_status = Sprited("game_status", pause, "paused").At(0, 300);
        GameObject[] buttons = new GameObject[8];
        string[] names = { "game_proceed_btn", "replay_btn", "home_btn", "stages_btn", "stats_btn", "settings_btn", "help_btn", "Share_btn" };
        for (int i = 0; i < names.Length; i++)
        {
            // Buttons sit in two rows of four: x = -210, -70, 70 and 210, and y = -200 for indices
            // 0 to 3 and -320 for indices 4 to 7. Index 0 uses the oval sprite, 1 and 2 the semi
            // oval, and the rest the half oval.
            buttons[i] = Sprited(names[i], pause, i == 0 ? "oval_btn" : i < 3 ? "semi_oval_btn" : "half_oval_btn").At(-210 + 140 * (i % 4), -200 - 120 * (i / 4));
            Label("label", buttons[i], names[i]);
            Button(buttons[i], bm, "On_Press", "On_Release", null);
            // Proceed, replay and home go to the event manager. Stages, stats, settings and help
            // go to the button manager, and Share calls a zero-argument Share_App.
            if (i < 3) Bind(buttons[i], "click", em, "On_Click", buttons[i]);
            else if (i < 7) Bind(buttons[i], "click", bm, "On_Click", buttons[i]);
            else Bind(buttons[i], "click", bm, "Share_App");
        }
        em.game_proceed = buttons[0];
        em.stage_time = Make("stage_time", pause).At(0, 100);
        em.elapsed_time = Label("elapsed_time", em.stage_time, "");
        em.last_completed_time = Label("last_completed_time", em.stage_time, "");
        GameObject mid = Make("mid_screen", pause, typeof(mid_screen)).At(0, 200);
        mid.GetComponent<mid_screen>().stage_nmbr = Label("stage_nmbr", mid, "");
        mid.GetComponent<mid_screen>().level_name = Label("level_name", mid, "");
        // The complete screen plays its own coins sound, and each star added below carries its own
        // script and sound.
        GameObject done = em.complete_screen_elements = Make("complete_screen_elements", pause, typeof(complete_screen_rating_stars)).Sounding("coins");
        complete_screen_rating_stars cs = done.GetComponent<complete_screen_rating_stars>();
        cs.earned_coins_text = Label("earned_coins_text", done, "0");
        cs.large_star = Sprited("large_star", done, "large_star").At(0, 60).Sounding("large_star");
        cs.large_star.AddComponent<large_star>();
        cs.medium_Star_1 = Sprited("medium_Star_1", done, "medium_star").At(-90, 50).Sounding("medium_star_1");
        cs.medium_Star_1.AddComponent<Medium_star_1>();
        cs.medium_Star_2 = Sprited("medium_Star_2", done, "medium_star").At(90, 50).Sounding("medium_star_2");
        cs.medium_Star_2.AddComponent<Medium_star_2>();
        cs.small_Star_1 = Sprited("small_Star_1", done, "small_star").At(-170, 40).Sounding("small_star_1");
        cs.small_Star_1.AddComponent<Small_star_1>();
        cs.small_Star_2 = Sprited("small_Star_2", done, "small_star").At(170, 40).Sounding("small_star_2");
        cs.small_Star_2.AddComponent<Small_star_2>();
        // The complete elements are hidden separately, so they stay hidden when the pause screen
        // is shown.
        done.Off();
        pause.Off();

        bm.settings_screen = k.settings_screen; bm.help_screen = k.help_screen; bm.level_screen = k.level_screen; bm.stages_screen = k.stages_screen;
        bm.pause_complete_screen = pause;
        // The "on" overlays for Back and Hint are children with an empty SpriteRenderer.
        bm.Back_btn_on = Make("Back_btn_on", back, typeof(SpriteRenderer));
        bm.Hint_btn_on = Make("Hint_btn_on", em.hint, typeof(SpriteRenderer));
        bm.Home_btn_on = Sprited("Home_btn_on", pause, "home_btn_on").Off();
        bm.stages_btn_on = Sprited("stages_btn_on", pause, "stages_btn_on").Off();
        bm.On_Press_Audio = Make("On_Press_Audio", null).Sounding("button_solid");
        bm.Back_btn_Down_Sprite = Art("Back_btn_Down"); bm.Hint_btn_Down_Sprite = Art("Hint_btn_Down");
        bm.oval_btn = Art("oval_btn"); bm.oval_btn_on = Art("oval_btn_on"); bm.oval_bnt_highlights = Art("oval_btn_highlights");
        bm.semi_oval_btn = Art("semi_oval_btn"); bm.semi_oval_btn_on = Art("semi_oval_btn_on");
        bm.half_oval_btn = Art("half_oval_btn"); bm.half_oval_btn_on = Art("half_oval_btn_on");
        bm.button_solid = Clip("button_solid"); bm.button_glass = Clip("button_glass"); bm.BB_Pick = Clip("bb_pick");

        // The rating manager is reachable both from the event manager and through rm.
        Rating_Manager rm = em.rating_mngr = Make("Rating_Manager", null, typeof(Rating_Manager)).GetComponent<Rating_Manager>();
        rm.Level_start_screen = k.level_start;
        rm.rating_Star_idle = Art("rating_star_idle"); rm.rating_Star = Art("rating_star");
        GameObject[] stars = new GameObject[5];
        // Stars star1 to star5 sit at x = -300 to -140 in steps of 40, y = 560.
        for (int i = 0; i < 5; i++) stars[i] = Sprited("star" + (i + 1), null, "rating_star").At(-300 + 40 * i, 560);
        rm.star1 = stars[0]; rm.star2 = stars[1]; rm.star3 = stars[2]; rm.star4 = stars[3]; rm.star5 = stars[4];
        rm.star_Shatter = Make("star_Shatter", null, typeof(Animator)).Sounding("star_shatter");
        rm.pass_time_text = Label("pass_time_text", null, "").At(0, 600);

        Hint_manager hint = em.Hint_mngr = Make("Hint_manager", null, typeof(Hint_manager)).GetComponent<Hint_manager>();
        // The hint manager keeps a reference back to the event manager.
        hint.event_mngr = em;
        hint.Hint_1 = Sprited("Hint_1", null, "hint").Off();
        hint.Hint_2 = Sprited("Hint_2", null, "hint").Off();
        hint.Hint_3 = Sprited("Hint_3", null, "hint").Off();
        hint.hint_3x = Art("hint_3x"); hint.hint_2x = Art("hint_2x"); hint.hint_1x = Art("hint_1x");

        em.admob_mngr = Make("AdMob_Manager", null, typeof(AdMob_Manager)).GetComponent<AdMob_Manager>();
        // The ad manager also refers back to the event manager.
        em.admob_mngr.evnt_mngr = em;

        Animation_Manager am = Make("Animation_Manager", null, typeof(Animation_Manager)).Sounding("complete").GetComponent<Animation_Manager>();
        // The Animation_Manager shares the event manager's completion animators: the Animator on
        // On_Complete_Animation and the same BB1 component.
        am.on_complete_Abstrct_Anim = em.On_Complete_Animation.GetComponent<Animator>();
        am.on_complete_BB1_Anim = em.on_complete_BB1_Anim;
        am.on_complete_BB2_Anim = Make("on_complete_BB2_Anim", null, typeof(Animator)).Off().GetComponent<Animator>();
        am.on_complete_BB3_Anim = Make("on_complete_BB3_Anim", null, typeof(Animator)).Off().GetComponent<Animator>();
        // The animator's boxes are board entries 4 to 6, the same objects that SetBoard bound.
        am.BoundingBox_1 = board[4]; am.BoundingBox_2 = board[5]; am.BoundingBox_3 = board[6];
    }
}
