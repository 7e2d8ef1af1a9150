// The engine's part, done by hand: registers the scenes in build order and builds their objects with
// what the engine's inspector would set, drives the frames and the input, and prints what the screen
// shows. Every value printed comes from the game's scripts. The tests build their scenes with these
// same builders.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects by hand and steps the engine in fixed frames; Main plays one run
/// through the game, and the tests reuse the public helpers and builders.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each frame is 0.02 s of game time, so one second is 50 frames.
    /// </summary>
    const float FrameTime = 0.02f;

    static void Main()
    {
        // Registration order is the build index: Main_Menu is 0, Game_Over 1, Floor1_Hallway 2,
        // and so on up to Win_Scene at 7.
        Engine.AddScene("Main_Menu", MainMenu);
        Engine.AddScene("Game_Over", EndScreen);
        Engine.AddScene("Floor1_Hallway", Hallway);
        // These two rooms share one layout with no Wanderer; Floor2_Room1 below gets a Wanderer at
        // x=10.
        Engine.AddScene("Floor1_Room2", () => Room(0));
        Engine.AddScene("Floor1_Room3", () => Room(0));
        Engine.AddScene("Floor1_Room5", BossRoom);
        Engine.AddScene("Floor2_Room1", () => Room(10));
        Engine.AddScene("Win_Scene", EndScreen);

        // This only marks scene 0 as pending. The first frame of Run has no objects and builds the
        // menu at its end; Start then runs on the second frame.
        SceneManager.LoadScene(0);
        Run(0.1f);
        Show("The game starts");
        Find<Instructions>("InstructionsPanel").Dismiss();
        Run(0.1f);
        Show("The instruction panel is dismissed");

        // Putting the player on the Wanderer's x makes their boxes overlap, which the next frame
        // reports as a trigger enter.
        Walk(Find<Transform>("Wanderer").position.x);
        Run(0.1f);
        Show("The player walks into the Wanderer");
        // Hits are direct calls rather than sword swings. Run(0.8f) gives 40 frames before the
        // check, and GameObject.Find gives null for an object that is destroyed or inactive.
        Find<Enemy_Ai_Wanderer>("Wanderer").ApplyDamage(1);
        Find<Enemy_Ai_Wanderer>("Wanderer").ApplyDamage(1);
        Run(0.8f);
        Show("Two sword hits: the Wanderer dies, gone: " + (GameObject.Find("Wanderer") == null));

        Walk(20);
        Run(3.5f);
        // The Attacker starts at x=30 and the player stands at 20; the printed x shows how far it
        // closed in during 3.5 s.
        Show("The Attacker closes in from x=30 to x=" + Find<Transform>("Attacker").position.x.ToString("0.0") + ", attacking: " + Find<Enemy_Ai_Attacker>("Attacker").attacking);
        // Stepping away for one frame ends the overlap, so the return below is reported as a new
        // trigger enter rather than a stay.
        Walk(0);
        Run(FrameTime);
        Walk(Find<Transform>("Attacker").position.x);
        Run(0.1f);
        Show("The player steps into its attack");
        Find<Enemy_Ai_Attacker>("Attacker").ApplyDamage(100);
        Run(0.1f);
        Show("One heavy hit: the Attacker dies, gone: " + (GameObject.Find("Attacker") == null));

        Walk(50);
        Press();
        Show("Interact at the health chest");
        Run(1);
        Show("A second later");

        Walk(55);
        Press();
        // The save file is read back from the path SaveLoad.currentFilePath holds at this point,
        // which is relative to the working directory.
        Show("Interact at the save point; " + SaveLoad.currentFilePath + " holds:\n" + File.ReadAllText(SaveLoad.currentFilePath));
        Run(1);

        Walk(65);
        Run(0.5f);
        // Walking to x=65 puts the player 5 units from the Chaser at x=70.
        Enemy_Ai_Chaser chaser = Find<Enemy_Ai_Chaser>("Chaser");
        Show("The Chaser wakes (triggered: " + chaser.triggered + ") and flies from x=70 to x=" + chaser.transform.position.x.ToString("0.0"));
        chaser.ApplyDamage(1);
        chaser.ApplyDamage(1);
        chaser.ApplyDamage(1);
        Run(0.1f);
        Show("Three sword hits: the Chaser dies, gone: " + (GameObject.Find("Chaser") == null));

        // Door is looked up again on each pass, because each Press runs frames in which a scene
        // load can replace the room and its Door.
        for (int room = 0; room < 3; room++)
        {
            Walk(Find<Transform>("Door").position.x);
            Press();
            Show("Interact at the door");
        }

        Run(6);
        // Door is a child of HiddenDoor in the boss room, so Find gives null here while either of
        // them is inactive.
        Show("Six seconds beside the boss: the super attack lands; the hidden door is out of sight: " + (GameObject.Find("Door") == null));
        // This spot is two units left of the boss, outside its 2-wide box: |dx|*2 = 4 is not below
        // 2+1.
        Walk(Find<Transform>("Smasher").position.x - 2);
        Find<Enemy_Ai_Smasher>("Smasher").ApplyDamage(1);
        Run(0.1f);
        Show("A sword hit: the boss is dying; gate gone: " + (GameObject.Find("Gate") == null));
        Run(0.6f);
        Show("The boss is gone: " + (GameObject.Find("Smasher") == null));
        Walk(Find<Transform>("BossDoor").position.x);
        // One frame runs first, so the trigger overlap with BossDoor is already reported before
        // the Interact frame.
        Run(FrameTime);
        Press();
        Show("Interact at the boss door");

        Walk(Find<Transform>("Wanderer").position.x);
        Run(0.1f);
        Show("The player walks into a Wanderer with 1 HP left and dies; the room restarts");
        Walk(Find<Transform>("Door").position.x);
        Press();
        Show("Interact at the door");

        // The button handlers are called directly, as a click would call them.
        Find<EndGame>("Buttons").MainMenu();
        Run(0.1f);
        Show("Main Menu clicked");
        Find<EndGame>("Buttons").Quit();
        Run(0.1f);
        // Run returns without stepping once quitRequested is set.
        Console.WriteLine("Quit clicked; the game asked to quit: " + Application.quitRequested);
    }

    /// <summary>
    /// Steps whole frames while t is below seconds: Run(0.1f) gives 5 frames and Run(FrameTime)
    /// gives one. The 1e-4 margin keeps float drift in t from adding a sixth frame. The loop stops
    /// early once the game asks to quit.
    /// </summary>
    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f && !Application.quitRequested; t += FrameTime)
            Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Moves the player by setting its position, with y=0, not through its Rigidbody2D; overlaps
    /// change only when the next frame checks them. Throws if no active Player exists.
    /// </summary>
    public static void Walk(float x)
    {
        Find<Transform>("Player").position = new Vector2(x, 0);
    }

    // Interact pressed and held for one frame, then the screen catches up.
    public static void Press()
    {
        PressOneFrame();
        Run(0.1f);
    }

    /// <summary>
    /// Input records the frame on which Interact went down, and GetButtonDown compares that with
    /// Engine.frame, which rises at the end of each frame. The press therefore reads as down for
    /// exactly this one frame. Releasing it afterwards stops GetButton from staying true.
    /// </summary>
    public static void PressOneFrame()
    {
        Input.SetButton("Interact", true);
        Engine.Frame(FrameTime);
        Input.SetButton("Interact", false);
    }

    /// <summary>
    /// GameObject.Find skips inactive and destroyed objects and returns the first match in creation
    /// order. A missing name therefore throws NullReferenceException here, and a missing component
    /// gives null.
    /// </summary>
    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Needs active MusicManager and GameMaster objects. Scenes without a HUD print the
    /// GameMaster's fields. Rooms print the HUD's texts and sprite names, with "none" when no heart
    /// row or no item icon is active.
    /// </summary>
    static void Show(string step)
    {
        AudioSource music = Find<AudioSource>("MusicManager");
        GameMaster gm = Find<GameMaster>("GameMaster");
        Console.WriteLine("== " + step);
        Console.WriteLine("   scene " + SceneManager.GetActiveScene().name + ", floor " + gm.currentFloor + ", music " + (music.isPlaying ? music.clip.name : "none"));
        HUD hud = GameObject.Find("HUD")?.GetComponent<HUD>();
        if (hud == null)
        {
            Console.WriteLine("   GameMaster: " + gm.PlayerName + ", HP " + gm.currentHP + "/" + gm.maxHP + ", EXP " + gm.exp + "/" + gm.levelExp + ", level " + gm.playerLevel);
            return;
        }
        Image[] rows = { hud.Level3Hearts, hud.Level5Hearts, hud.Level7Hearts, hud.Level9Hearts };
        Console.WriteLine("   HUD: " + hud.Name.text + " | " + hud.Exp.text + " | hearts " + hud.HeartUI.sprite.name
            + " | rows " + string.Join(" ", rows.Where(r => r.IsActive()).Select(r => r.sprite.name).DefaultIfEmpty("none"))
            + " | item " + (hud.item.IsActive() ? hud.item.sprite.name : "none") + " | message \"" + hud.Message.text + "\"");
    }

    // Scene 0: the GameMaster, the MusicManager, the instruction panel and the menu's buttons.
    public static void MainMenu()
    {
        GameObject music = new GameObject("MusicManager");
        music.AddComponent<AudioSource>();
        // AudioSource is added first because AddComponent runs Awake at once, and MusicManager's
        // Awake fetches the AudioSource.
        music.AddComponent<MusicManager>();
        GameMaster gm = new GameObject("GameMaster").AddComponent<GameMaster>();
        // Ten clips, named levelMusic0 to levelMusic9, at indexes 0 to 9.
        gm.levelMusic = Enumerable.Range(0, 10).Select(i => new AudioClip("levelMusic" + i)).ToArray();
        GameObject panel = new GameObject("InstructionsPanel");
        // The panel's script gets its own object as the panel.
        panel.AddComponent<Instructions>().InstructionsPanel = panel;
        // The menu gets the same Buttons object as the end screens.
        EndScreen();
    }

    public static void EndScreen()
    {
        new GameObject("Buttons").AddComponent<EndGame>();
    }

    static void Hallway()
    {
        // Room comes first because the Chaser and the Attacker look up the Player as their target.
        // The Door that Room builds at x=30 is moved to x=90.
        Room(0);
        Body("Wanderer", 10, 1, true).AddComponent<Enemy_Ai_Wanderer>();
        Attacker(30);
        Body("HealthChest", 50, 1, true).AddComponent<HealthChest>();
        Body("SavePoint", 55, 1, true).AddComponent<SavePoint>();
        Body("Chaser", 70, 1, true).AddComponent<Enemy_Ai_Chaser>().target = Find<Transform>("Player");
        Find<Transform>("Door").position = new Vector2(90, 0);
    }

    // The Attacker, with its attack trigger as a child.
    public static void Attacker(float x)
    {
        // The body is solid, while its 3-wide AttackTrigger is a trigger. Setting the parent keeps
        // the trigger's world x at x.
        GameObject attacker = Body("Attacker", x, 1, false);
        attacker.AddComponent<Enemy_Ai_Attacker>().target = Find<Transform>("Player");
        GameObject trigger = Body("AttackTrigger", x, 3, true);
        trigger.transform.parent = attacker.transform;
        trigger.AddComponent<Attacker_Ai_Attack_Trigger>();
    }

    public static void BossRoom()
    {
        Room(0);
        GameObject boss = Body("Smasher", 20, 2, true);
        boss.tag = "Boss";
        // The Gate is solid like the Player, so the engine reports no overlap between them;
        // overlaps need a trigger on one side.
        GameObject gate = Body("Gate", 28, 1, false);
        boss.AddComponent<Enemy_Ai_Smasher>().gate = gate;
        // SuperHitbox is 60 wide around x=20. For the 1-wide player, |dx|*2 < 61 holds from
        // x=-10.5 to 50.5, which covers the player's start and the BossDoor at 32.
        GameObject hitbox = Body("SuperHitbox", 20, 60, true);
        hitbox.transform.parent = boss.transform;
        hitbox.AddComponent<Enemy_Super>();
        GameObject bossDoor = Body("BossDoor", 32, 2, true);
        bossDoor.tag = "BossDoor";
        bossDoor.AddComponent<Doors>();
        GameObject hidden = Body("HiddenDoor", 40, 2, false);
        hidden.AddComponent<HiddenDoor>();
        // The Room's Door becomes a child of HiddenDoor at x=40, so it is active only while
        // HiddenDoor is.
        Transform door = Find<Transform>("Door");
        door.parent = hidden.transform;
        door.position = new Vector2(40, 0);
    }

    // A room: the player carrying its sword, the HUD, and a door to the next room.
    public static void Room(float wanderer)
    {
        // The Player is solid and 1 wide, and every scene built with Room starts it at x=0.
        GameObject player = Body("Player", 0, 1, false);
        player.tag = "Player";
        GameObject sword = new GameObject("Sword") { tag = "Sword" };
        sword.transform.parent = player.transform;
        // The sword, added last, is what Player.GetActiveItem returns.
        player.AddComponent<Player>().items.Add(sword);
        // Door is a 2-wide trigger at x=30 unless a caller moves it.
        Body("Door", 30, 2, true).AddComponent<Doors>();
        // A Wanderer is added only for a positive x, so 0 means none.
        if (wanderer > 0)
            Body("Wanderer", wanderer, 1, true).AddComponent<Enemy_Ai_Wanderer>();

        HUD hud = new GameObject("HUD").AddComponent<HUD>();
        // Six heart sprites at indexes 0 to 5; each array keeps the order given.
        hud.Hearts = Sprites("Hearts0", "Hearts1", "Hearts2", "Hearts3", "Hearts4", "Hearts5");
        hud.LeveledHearts = Sprites("RowFull", "RowHalf", "RowEmpty");
        hud.ItemImages = Sprites("BootsIcon", "SwordIcon", "CrownIcon");
        // The UI objects are separate top-level objects, not children of the HUD.
        hud.HeartUI = Ui<Image>("HeartUI");
        hud.Level3Hearts = Ui<Image>("Level3Hearts");
        hud.Level5Hearts = Ui<Image>("Level5Hearts");
        hud.Level7Hearts = Ui<Image>("Level7Hearts");
        hud.Level9Hearts = Ui<Image>("Level9Hearts");
        hud.item = Ui<Image>("ItemIcon");
        hud.Name = Ui<Text>("Name");
        hud.Message = Ui<Text>("Message");
        hud.Exp = Ui<Text>("Exp");
    }

    // An object with a box collider, a body, an animator, an animation and a sound of its own.
    public static GameObject Body(string name, float x, float size, bool trigger)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector2(x, 0);
        Collider2D col = o.AddComponent<Collider2D>();
        col.isTrigger = trigger;
        col.size = new Vector2(size, 2);
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<Animator>();
        o.AddComponent<Animation>();
        // Each clip is named after its object, as in WandererSound.
        o.AddComponent<AudioSource>().clip = new AudioClip(name + "Sound");
        return o;
    }

    /// <summary>
    /// A top-level object holding only a Transform and this one component.
    /// </summary>
    static T Ui<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static Sprite[] Sprites(params string[] names)
    {
        return names.Select(n => new Sprite(n)).ToArray();
    }
}
