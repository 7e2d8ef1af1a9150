/*
 * xUnit tests that drive the game through World, which resets the engine, registers the main menu
 * as scene 0 plus the scenes each test names, and loads them by build index. Program's helpers
 * then find objects by name, walk the player, press the interact input and advance time. Each test
 * sets GameMaster fields, loads a scene, and asserts on what the player, HUD, music or save file
 * then show, so GameMaster state carries across loads within one test. Stats must be written to
 * GameMaster before World.Load, since the asserts show a room reads them when it starts.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Checks the defaults a fresh GameMaster holds (HP 5 of 5, floor 1, exp 0 of 15, level 1) and
    /// that going to scene 1 and back to 0 keeps the same instance.
    /// </summary>
    [Fact]
    public void GameMasterKeepsDefaultStatsAcrossLoadsAndStaysSingle()
    {
        World.Begin(("Room", Program.EndScreen));
        GameMaster gm = World.Gm;
        string name = gm.PlayerName;
        World.Load(1);
        Assert.Equal((5, 5, 1, 0, 15, 1), (gm.currentHP, gm.maxHP, gm.currentFloor, gm.exp, gm.levelExp, gm.playerLevel));
        Assert.Equal(name, World.Gm.PlayerName);

        World.Load(0);
        Assert.Same(gm, World.Gm);
        // GameObject.Find skips inactive objects, so once both are deactivated a null result means
        // no second GameMaster or MusicManager was created on the return to scene 0.
        gm.gameObject.SetActive(false);
        GameObject.Find("MusicManager").SetActive(false);
        Assert.Null(GameObject.Find("GameMaster"));
        Assert.Null(GameObject.Find("MusicManager"));
    }

    [Fact]
    public void DismissingInstructionsLoadsTheHallway()
    {
        // The hallway is build index 1; dismissing the panel clears firstLoad, and the scene
        // change shows up after a short run.
        World.Begin(("Floor1_Hallway", () => Program.Room(0)));
        Program.Find<Instructions>("InstructionsPanel").Dismiss();
        Assert.False(World.Gm.firstLoad);
        Program.Run(0.02f);
        Assert.Equal("Floor1_Hallway", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EnteringARoomTakesTheGameMastersStats()
    {
        World.Begin(("Room", () => Program.Room(0)));
        GameMaster gm = World.Gm;
        (gm.currentHP, gm.maxHP, gm.playerLevel, gm.exp, gm.levelExp) = (3, 7, 2, 4, 20);
        (gm.gameLoaded, gm.playerPos) = (true, new Vector3(12, 3, 0));
        (gm.retired, gm.OldPlayerName, gm.PlayerName) = (true, "Old", "New");
        // Because gameLoaded is true, the player takes the saved position (12, 3) and the flag is
        // cleared. Because retired is true, the names are joined as "New, son of Old".
        World.Load(1);
        Player player = Program.Find<Player>("Player");
        Assert.Equal((3, 7, 2, 4, 20), (player.GetHP(), player.GetMaxHP(), player.level, player.currXP, player.xpToNextLevel));
        Assert.Equal((12f, 3f), (player.transform.position.x, player.transform.position.y));
        Assert.False(gm.gameLoaded);
        Assert.Equal(1, gm.currentLevel);
        Assert.Equal("New, son of Old", gm.PlayerName);

        (gm.retired, gm.OldPlayerName, gm.PlayerName) = (true, "Old, son of Older", "Young");
        World.Load(1);
        Assert.Equal(0f, Program.Find<Transform>("Player").position.x);
        Assert.Equal("Young, son of Old", gm.PlayerName);
    }

    [Fact]
    public void DoorsSaveTheStatsAndLoadTheNextRoom()
    {
        // Three rooms at build indices 1 to 3. Walking 30 units brings the player near the door,
        // and one press stores HP 2 and exp 7 in GameMaster before index 2 loads. The new room's
        // player then takes those stats.
        World.Begin(("Room1", () => Program.Room(0)), ("Room2", () => Program.Room(0)), ("Room3", () => Program.Room(0)));
        World.Load(1);
        Player player = Program.Find<Player>("Player");
        player.SetHP(2);
        player.currXP = 7;
        Program.Walk(30);
        Program.Run(0.02f);
        Assert.True(Program.Find<Doors>("Door").playerNear);
        Program.Press();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal((2, 7), (World.Gm.currentHP, World.Gm.exp));
        Assert.Equal(2, Program.Find<Player>("Player").GetHP());

        // Retagging the door as BossDoor moves on to index 3 and raises currentFloor from 1 to 2.
        GameObject.Find("Door").tag = "BossDoor";
        Program.Walk(30);
        Program.Run(0.02f);
        Program.PressOneFrame();
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, World.Gm.currentFloor);
    }

    [Fact]
    public void HiddenDoorHidesItsDoorUntilShown()
    {
        // A Boss-tagged object is present, and the door is parented under HiddenDoor. Find cannot
        // see it while hidden, and it appears one frame after hidden is cleared.
        World.Room(() =>
        {
            Program.Room(0);
            new GameObject("Boss").tag = "Boss";
            Program.Body("HiddenDoor", 40, 2, false).AddComponent<HiddenDoor>();
            Program.Find<Transform>("Door").parent = Program.Find<Transform>("HiddenDoor");
        });
        Assert.Null(GameObject.Find("Door"));
        Program.Find<HiddenDoor>("HiddenDoor").hidden = false;
        Program.Run(0.02f);
        Assert.NotNull(GameObject.Find("Door"));
    }

    [Fact]
    public void HealthChestHealsThreeOnceCutBackToMaxHP()
    {
        // HP 3 of 7 plus 3 gives 6. A second press heals nothing, and the message is cleared
        // within one second.
        World.Begin(("Room", () => { Program.Room(0); Program.Body("HealthChest", 5, 1, true).AddComponent<HealthChest>(); }));
        (World.Gm.currentHP, World.Gm.maxHP) = (3, 7);
        World.Load(1);
        Program.Walk(5);
        Program.Press();
        Player player = Program.Find<Player>("Player");
        Assert.Equal(6, player.GetHP());
        Assert.Equal("Health Recovered!", World.Gm.EventMessage);
        Program.Press();
        Assert.Equal(6, player.GetHP());
        Program.Run(1);
        Assert.Equal("", World.Gm.EventMessage);

        (World.Gm.currentHP, World.Gm.maxHP) = (4, 5);
        World.Load(1);
        Program.Walk(5);
        Program.Press();
        Assert.Equal(5, Program.Find<Player>("Player").GetHP());
    }

    [Fact]
    public void SavePointWritesTheStatsToTheSaveFile()
    {
        // A random temp path keeps this test from touching a shared save file, and the file is
        // deleted after it is read back.
        SaveLoad.currentFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Player player = World.Room(() => { Program.Room(0); Program.Body("SavePoint", 5, 1, true).AddComponent<SavePoint>(); });
        player.SetHP(4);
        player.currXP = 9;
        Program.Walk(5);
        Program.Run(0.02f);
        Program.Press();
        Assert.Equal("Game Saved!", World.Gm.EventMessage);
        SaveData data;
        using (FileStream file = File.OpenRead(SaveLoad.currentFilePath))
            data = (SaveData)new XmlSerializer(typeof(SaveData)).Deserialize(file);
        File.Delete(SaveLoad.currentFilePath);
        // maxHP 5 and nextXP 15 are the untouched defaults, and x 5 comes from Walk(5).
        Assert.Equal((4, 5, 1, 1, 9, 15, World.Gm.PlayerName), (data.currentPlayerHP, data.maxPlayerHP, data.levelIndex, data.floor, data.curXP, data.nextXP, data.playerName));
        Assert.Equal((5f, 0f, 0f), (data.playerPosX, data.playerPosY, data.playerPosZ));
    }

    [Fact]
    public void HudShowsHeartsRowsExpNameMessageAndItem()
    {
        Player player = World.Room(() => Program.Room(0));
        HUD hud = Program.Find<HUD>("HUD");
        // Sets HP, runs two short frames, then returns the main heart sprite followed by the
        // sprites of the active extra rows, in order.
        string Shown(int hp)
        {
            player.SetHP(hp);
            Program.Run(0.04f);
            Image[] rows = { hud.Level3Hearts, hud.Level5Hearts, hud.Level7Hearts, hud.Level9Hearts };
            return hud.HeartUI.sprite.name + " " + string.Join(" ", rows.Where(r => r.IsActive()).Select(r => r.sprite.name));
        }
        Assert.Equal("Hearts3 ", Shown(3));
        Assert.Equal("Hearts5 ", Shown(5));

        // Raising maxHP to 7, 9, 11 and 13 shows one to four extra rows, each covering 2 HP past
        // the first 5. For example, HP 8 of 11 fills the main 5, one row (7), half the next (8),
        // and leaves the third row empty.
        player.SetMaxHP(7);
        Assert.Equal("Hearts5 RowHalf", Shown(6));
        player.SetMaxHP(9);
        Assert.Equal("Hearts5 RowFull RowEmpty", Shown(7));
        player.SetMaxHP(11);
        Assert.Equal("Hearts5 RowFull RowHalf RowEmpty", Shown(8));
        player.SetMaxHP(13);
        Assert.Equal("Hearts5 RowFull RowFull RowFull RowFull", Shown(13));
        Assert.Equal("Hearts5 RowFull RowFull RowFull RowHalf", Shown(12));

        // The item icon follows the tag of the last item added. At HP 0 the main sprite drops to
        // Hearts0.
        player.currXP = 4;
        World.Gm.EventMessage = "Hello";
        Program.Run(0.02f);
        Assert.Equal(("EXP: 4/15", World.Gm.PlayerName, "Hello"), (hud.Exp.text, hud.Name.text, hud.Message.text));
        Assert.Equal("SwordIcon", hud.item.sprite.name);
        player.items.Add(new GameObject("Boots") { tag = "Boots" });
        Program.Run(0.02f);
        Assert.Equal("BootsIcon", hud.item.sprite.name);
        player.items.Add(new GameObject("Crown") { tag = "Crown" });
        Program.Run(0.02f);
        Assert.Equal("CrownIcon", hud.item.sprite.name);
        player.SetHP(0);
        Program.Run(0.02f);
        Assert.Equal("Hearts0", hud.HeartUI.sprite.name);
    }

    [Fact]
    public void ChangeLevelMusicPlaysTheFloorsOrTheScenesClip()
    {
        // names and clips are parallel: scene names[i] sits at build index i + 1 and must play
        // levelMusic plus clips[i], with currentFloor set to 2.
        string[] names = { "Retire_Scene", "Floor1_Room5", "Floor2_Room5", "Floor3_Room5", "Floor1_Hallway", "Win_Scene", "Game_Over", "Other" };
        int[] clips = { 7, 3, 4, 5, 0, 9, 9, 1 };
        World.Begin(names.Select(n => (n, (System.Action)(() => { }))).ToArray());
        World.Gm.currentFloor = 2;
        AudioSource music = Program.Find<AudioSource>("MusicManager");
        for (int i = 0; i < names.Length; i++)
        {
            World.Load(i + 1);
            World.Gm.ChangeLevelMusic();
            Assert.Equal("levelMusic" + clips[i], music.clip.name);
        }
        World.Load(0);
        World.Gm.ChangeLevelMusic();
        Assert.Equal("levelMusic0", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void DeathReloadsTheRoomWithTheStatsItWasEnteredWith()
    {
        // HP 9 above a max of 5 is clamped to 5 when the room starts.
        World.Begin(("Room", () => Program.Room(0)));
        (World.Gm.currentHP, World.Gm.maxHP) = (9, 5);
        World.Load(1);
        Player player = Program.Find<Player>("Player");
        Assert.Equal(5, player.GetHP());

        (World.Gm.currentHP, World.Gm.maxHP) = (3, 5);
        World.Load(1);
        player = Program.Find<Player>("Player");
        player.ApplyDamage(1);
        player.ApplyDamage(3);
        Assert.Equal(0, player.GetHP());
        Program.Run(0.04f);
        Player reborn = Program.Find<Player>("Player");
        Assert.NotSame(player, reborn);
        Assert.Equal(3, reborn.GetHP());
        AudioSource music = Program.Find<AudioSource>("MusicManager");
        Assert.Equal("levelMusic0", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void EndGameButtonsResetAndQuit()
    {
        // MainMenu restores the same defaults the first test checks and then loads scene 0. Quit
        // sets the engine's quitRequested flag.
        World.Begin(("Win_Scene", Program.EndScreen));
        World.Load(1);
        GameMaster gm = World.Gm;
        (gm.currentHP, gm.maxHP, gm.currentFloor, gm.exp, gm.levelExp, gm.playerLevel) = (1, 9, 3, 40, 60, 4);
        Program.Find<EndGame>("Buttons").MainMenu();
        Assert.Equal((5, 5, 1, 0, 15, 1), (gm.currentHP, gm.maxHP, gm.currentFloor, gm.exp, gm.levelExp, gm.playerLevel));
        Program.Run(0.02f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Program.Find<EndGame>("Buttons").Quit();
        Assert.True(Application.quitRequested);
    }
}
