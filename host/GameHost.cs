// The start: a short example that does Unity's part on the stand-in in stubs/. It builds each
// scene's objects, tags, prefabs and wiring as the Unity scenes would, in the plainest form, runs
// the frames and passes typed commands in, one a line:
//   click NAME, enter NAME, exit NAME, key KEYCODE, wait SECONDS, drag NAME DY, show, quit.
// NAME is an object's name or the end of its path ("Character Button 2/Level Up Button").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>
    /// Five dungeon names in town order. BuildTown makes one button per name under the Dungeon
    /// List; only the first button starts active. Names two to five go into DungeonRequirements'
    /// dungeon2 to dungeon5 fields.
    /// </summary>
    private static readonly string[] dungeonNames =
        { "Cave of Harrowing-ness", "Demon Carnival", "Umbragog's Zoo", "Elemental Dump", "Lair of Dun-Umbragog" };

    /// <summary>
    /// Pointer handlers stand in for the pointer events that have no Button component. Each is
    /// keyed by the object a scene builder made. Entries are never removed, so objects from earlier
    /// scenes stay as keys. Pointer only receives targets from Find, which returns live scene
    /// objects, so those stale entries are never looked up.
    /// </summary>
    private readonly Dictionary<GameObject, Action> enter = new Dictionary<GameObject, Action>();
    private readonly Dictionary<GameObject, Action> exit = new Dictionary<GameObject, Action>();
    private readonly Dictionary<GameObject, Action> drag = new Dictionary<GameObject, Action>();

    public static void Main()
    {
        GameHost host = new GameHost();
        host.Start();
        // The loop ends when Engine.HasQuit turns true or when standard input closes and ReadLine
        // gives null.
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null) host.Execute(line);
        // Input that simply ends still gets a quit, so it finishes the same way as a typed quit.
        if (!Engine.HasQuit) host.Execute("quit");
    }

    public GameHost()
    {
        // These names must match the names the scripts pass to SceneManager.LoadScene. "test" is
        // the battle scene that SceneChanger.EnterDungeon loads, and "MainScene" is the ad scene.
        // Engine.Load only prints an error for a name missing here.
        Engine.RegisterScene("title", BuildTitle);
        Engine.RegisterScene("Opening Scene", BuildOpening);
        Engine.RegisterScene("town", BuildTown);
        Engine.RegisterScene("test", BuildBattle);
        Engine.RegisterScene("gameover", BuildGameOver);
        Engine.RegisterScene("Tutorial", BuildTutorial);
        Engine.RegisterScene("MainScene", BuildAd);
    }

    public void Start()
    {
        // Engine.Start clears any earlier run and builds the title scene. The single frame after
        // it runs Start on every live behaviour before the first command arrives.
        Engine.Start("title");
        Engine.Frame();
    }

    public void Execute(string line)
    {
        // Splitting into at most two parts keeps spaces inside NAME. For example, "click Cave of
        // Harrowing-ness" gives the command "click" and the argument "Cave of Harrowing-ness".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                GameObject target = Find(argument);
                Image image = target?.GetComponent<Image>();
                Button button = target?.GetComponent<Button>();
                // A click is refused when the object is missing, has a disabled Image, has no
                // Button, or has a Button that is not interactable. Battle monster slots, for
                // instance, start with their Image disabled, so "click Monster 1" prints the
                // refusal until a monster fills that slot.
                if (target == null || (image != null && !image.enabled) || button == null || !button.interactable)
                {
                    Console.WriteLine("nothing to click: " + argument);
                    return;
                }
                // Invoke is passed through Run, so an exception from any listener is printed and
                // the frames still advance.
                Run(button.onClick.Invoke);
                break;
            case "enter":
                Pointer(enter, Find(argument), argument);
                break;
            case "exit":
                Pointer(exit, Find(argument), argument);
                break;
            case "drag":
                // The last space separates the name from DY. "Credits Content -40" gives the name
                // "Credits Content" and DY -40. With no space, split is -1, the name becomes empty
                // and the whole argument is read as DY.
                int split = argument.LastIndexOf(' ');
                GameObject dragged = Find(argument.Substring(0, Math.Max(split, 0)));
                if (dragged == null || !float.TryParse(argument.Substring(split + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float dy)) break;
                Vector3 position = dragged.transform.position;
                // The object is moved before its handler runs, so the handler (CheckBounds on the
                // credits) sees the new position.
                dragged.transform.position = new Vector3(position.x, position.y + dy, position.z);
                Pointer(drag, dragged, argument);
                break;
            case "key":
                // Enum.TryParse is case-sensitive here. It also accepts a number as the enum's
                // underlying value.
                if (!Enum.TryParse(argument, out KeyCode key)) Console.WriteLine("no such key: " + argument);
                else Engine.PressKey(key);
                // The key stays down only for the next frame, and Settle runs six frames. The
                // first of those frames is the one where Input sees the key.
                Settle();
                break;
            case "wait":
                // Frames run are Round(seconds × 60). "wait 1" runs 60 frames, "wait 0.01" runs 1,
                // and an unreadable number runs none.
                Engine.Wait(float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) ? seconds : 0f);
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    // An active object of the scene by its name or the end of its path.
    public GameObject Find(string name)
    {
        // Both sides get a leading "/", so only whole path segments match. "Button" does not match
        // "Level Up Button", but "Character Button 2/Level Up Button" does. Scene objects are
        // searched in creation order and the first match wins. A name used more than once ("Health
        // Bar", "Quit to Town", "Characters") therefore needs more of its path. Objects inside a
        // hidden panel are never found.
        return Engine.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && ("/" + PathOf(o)).EndsWith("/" + name));
    }

    private static string PathOf(GameObject gameObject)
    {
        Transform parent = gameObject.transform.parent;
        // Paths are built from the root down. The battle gives "Characters/Character Button
        // 2/Level Up Button".
        return parent == null ? gameObject.name : PathOf(parent.gameObject) + "/" + gameObject.name;
    }

    private static void Pointer(Dictionary<GameObject, Action> handlers, GameObject target, string name)
    {
        // The name is used only for the message when no handler is registered for the target.
        if (target != null && handlers.TryGetValue(target, out Action handler)) Run(handler);
        else Console.WriteLine("nothing there: " + name);
    }

    // Like Unity, an exception in a handler is logged; then the frame runs.
    private static void Run(Action handler)
    {
        try
        {
            handler();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
        // Settle runs even after an exception, so a failing handler still lets time pass.
        Settle();
    }

    // A click or a key takes a tenth of a second, as a hand does: then the next command comes.
    private static void Settle()
    {
        // 0.1 seconds at a step of 1/60 rounds to six frames.
        Engine.Wait(0.1f);
    }

    private static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        // Every active object is listed in creation order, with one line for each kind of
        // component it carries. The list is copied first, so the walk works on a fixed set of
        // objects.
        foreach (GameObject o in Engine.SceneObjects.Where(o => o.activeInHierarchy).ToList())
        {
            Text text = o.GetComponent<Text>();
            Button button = o.GetComponent<Button>();
            Slider slider = o.GetComponent<Slider>();
            Image image = o.GetComponent<Image>();
            if (text != null && text.enabled) Console.WriteLine("text " + PathOf(o) + ": " + text.text);
            if (button != null)
            {
                // Every Button here comes from MakeButton, which always adds an Image, so colour
                // and on/off are read from that Image.
                Color c = image.color;
                // Pure white prints no colour. Other colours print 0–255 values rounded to nearest
                // even: r = 1 and g = b = 0.5 gives " (255,128,128)", because 127.5 rounds to 128.
                string color = c.r >= 1f && c.g >= 1f && c.b >= 1f ? "" : " (" + (int)Math.Round(c.r * 255) + "," + (int)Math.Round(c.g * 255) + "," + (int)Math.Round(c.b * 255) + ")";
                // "on" needs both interactable and an enabled Image, the same test that click
                // uses.
                Console.WriteLine("button " + PathOf(o) + ": " + (button.interactable && image.enabled ? "on" : "off") + color);
            }
            if (slider != null) Console.WriteLine("slider " + PathOf(o) + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            if (image != null && image.IsActive() && image.overrideSprite != null) Console.WriteLine("image " + PathOf(o) + ": " + image.overrideSprite.name);
        }
        // BuildTitle names each AudioSource's object after its Sound field. Music tracks therefore
        // end in "Music" and effects end in "SE", so only a playing track is reported. The kept
        // Sound object is still listed after scene loads.
        AudioSource music = Engine.SceneObjects.Select(o => o.GetComponent<AudioSource>())
            .FirstOrDefault(s => s != null && s.isPlaying && s.name.EndsWith("Music"));
        Console.WriteLine("music: " + (music == null ? "none" : music.name));
    }

    private static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.SetParent(parent.transform);
        // The object is deactivated after it is made and parented, so its children can still be
        // added beneath it.
        if (!active) gameObject.SetActive(false);
        return gameObject;
    }

    private static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        // Each call makes a new object holding the single component.
        return Make(name, parent).AddComponent<T>();
    }

    private static Text MakeText(string name, GameObject parent = null, string text = "")
    {
        Text made = Add<Text>(name, parent);
        made.text = text;
        return made;
    }

    private static Button MakeButton(string name, GameObject parent, Action onClick, bool active = true)
    {
        GameObject gameObject = Make(name, parent, active);
        // An Image is added to every button, because click and Show both read it.
        gameObject.AddComponent<Image>();
        Button button = gameObject.AddComponent<Button>();
        // Buttons made with a null action get their listener later, once the object it calls
        // exists (Dungeons, Add Gold, Music, Menu).
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    private static void Set(object target, string field, object value)
    {
        // The field must be public and have exactly that name. Otherwise GetField gives null and
        // SetValue throws. This is how numbered fields such as healthBar1 to healthBar4 are
        // filled.
        target.GetType().GetField(field).SetValue(target, value);
    }

    private static void MakeMusicToggle(GameObject parent = null)
    {
        // The button is made without an action because the MusicToggle component it calls must be
        // added to the button first. Its Image is handed to the toggle before ToggleMusic is
        // wired.
        Button button = MakeButton("Music", parent, null);
        MusicToggle toggle = button.gameObject.AddComponent<MusicToggle>();
        toggle.buttonColor = button.GetComponent<Image>();
        button.onClick.AddListener(toggle.ToggleMusic);
    }

    private static Tutorial MakeTutorial(bool open)
    {
        Tutorial tutorial = Add<Tutorial>("Tutorial Panel");
        // There are three screens, and the later two start hidden so only the first shows.
        tutorial.screen1 = MakeText("Tutorial Screen 1", tutorial.gameObject, "Pick a dungeon in town: your party fights on its own.").gameObject;
        tutorial.screen2 = MakeText("Tutorial Screen 2", tutorial.gameObject, "Click a monster to strike it and to fill the limit bar.").gameObject;
        tutorial.screen3 = MakeText("Tutorial Screen 3", tutorial.gameObject, "Spend gold to level up; beat the boss of room 10 for a medal.").gameObject;
        tutorial.screen2.SetActive(false);
        tutorial.screen3.SetActive(false);
        // The shade is a separate root object, active only when the tutorial opens at once.
        tutorial.pauseShade = Make("Tutorial Shade", null, open);
        MakeButton("Next", tutorial.gameObject, tutorial.OnClick);
        // The battle copy (open false) starts with its panel and first screen off. The shade
        // starts off too, so nothing of it shows until Help's Tutor runs.
        if (!open)
        {
            tutorial.screen1.SetActive(false);
            tutorial.gameObject.SetActive(false);
        }
        return tutorial;
    }

    private void BuildTitle()
    {
        // The tag check creates Sound only once. Sound.Awake keeps its object across loads, so
        // returning to the title does not add a second one.
        if (GameObject.FindGameObjectWithTag("SoundSystem") == null)
        {
            Sound sound = Add<Sound>("Sound");
            sound.gameObject.tag = "SoundSystem";
            // Each public AudioSource field of Sound gets its own child object named after the
            // field.
            foreach (FieldInfo field in typeof(Sound).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            {
                field.SetValue(sound, Add<AudioSource>(field.Name, sound.gameObject));
            }
        }
        TitleScreen title = Add<TitleScreen>("Title Screen");
        // The Game Information object is a prefab. Scene loads neither find it by tag nor destroy
        // it.
        title.gameInformationBase = Engine.MakePrefab("Game Information");
        title.gameInformationBase.tag = "Game Information";
        title.gameInformationBase.AddComponent<GameInformation>();
        MakeButton("Start", null, title.OnOffStartGame);
        title.loadGameButton = MakeButton("Load", null, title.LoadGame);
        // The confirm panel starts hidden. "No" is wired to the same OnOffStartGame as "Start",
        // and "Yes" to PlayButton.
        title.enterConfirmPanel = Make("Confirm Panel", null, false);
        MakeText("Confirm Text", title.enterConfirmPanel, "Start a new game over the saved one?");
        MakeButton("Yes", title.enterConfirmPanel, title.PlayButton);
        MakeButton("No", title.enterConfirmPanel, title.OnOffStartGame);
        MakeButton("Tutorial", null, title.TutorialButton);
        MakeButton("Quit", null, title.QuitButton);
        MakeButton("Ad", null, title.AdButton);

        credits panel = Add<credits>("Credits Panel");
        panel.shade = Make("Credits Shade", null, false);
        ScrollBar content = Add<ScrollBar>("Credits Content", panel.gameObject);
        MakeText("Credits Text", content.gameObject, "Made with Unity.");
        // "drag Credits Content DY" moves this object and then calls CheckBounds.
        drag[content.gameObject] = content.CheckBounds;
        // The credits panel is hidden once its children are in place. The Credits button is wired
        // to its OnOff.
        panel.gameObject.SetActive(false);
        MakeButton("Credits", null, panel.OnOff);
        MakeMusicToggle();
    }

    private void BuildOpening()
    {
        SceneChanger changer = Add<SceneChanger>("Scene Changer");
        MakeText("Opening Text", null, "Four heroes set out for the dungeons.");
        MakeButton("Continue", null, () => changer.LoadScene("town"));
    }

    private void BuildTown()
    {
        // These tag checks make the factories once-only as long as their objects outlive scene
        // loads. SceneChanger.EnterDungeon finds the Dungeon Factory by this same tag.
        if (GameObject.FindGameObjectWithTag("Character Factory") == null)
        {
            CharacterFactory characters = Add<CharacterFactory>("Character Factory");
            characters.gameObject.tag = "Character Factory";
            characters.characterBase = Engine.MakePrefab("Character");
            characters.characterBase.AddComponent<Character>();
        }
        if (GameObject.FindGameObjectWithTag("Dungeon Factory") == null)
        {
            DungeonFactory dungeons = Add<DungeonFactory>("Dungeon Factory");
            dungeons.gameObject.tag = "Dungeon Factory";
            dungeons.dungeonBase = Engine.MakePrefab("Dungeon");
            dungeons.dungeonBase.tag = "Dungeon";
            dungeons.dungeonBase.AddComponent<Dungeon>();
            dungeons.roomBase = Engine.MakePrefab("Room");
            dungeons.roomBase.AddComponent<Room>();
        }
        SceneChanger changer = Add<SceneChanger>("Scene Changer");

        HPBarsTown bars = Add<HPBarsTown>("HP Bars");
        bars.restTimeTillNextHeal = MakeText("Rest Text", bars.gameObject);
        // Four sliders go into healthBar1 to healthBar4 by field name.
        for (int n = 1; n <= 4; n++) Set(bars, "healthBar" + n, Add<Slider>("Health Bar " + n, bars.gameObject));
        bars.healGold = MakeButton("Heal Gold", bars.gameObject, () => bars.MoneyHeal("gold"));
        bars.healMedal = MakeButton("Heal Medal", bars.gameObject, () => bars.MoneyHeal("medal"));
        bars.dungeonButton = MakeButton("Dungeons", null, null);

        LevelUp levelUp = Add<LevelUp>("Level Up");
        MakeButton("Level Up Bol", levelUp.gameObject, levelUp.LevelUpCharacter1);
        MakeButton("Level Up Tom", levelUp.gameObject, levelUp.LevelUpCharacter2);
        MakeButton("Level Up Valla", levelUp.gameObject, levelUp.LevelUpCharacter3);
        MakeButton("Level Up Daisy", levelUp.gameObject, levelUp.LevelUpCharacter4);

        DungeonRequirements requirements = Add<DungeonRequirements>("Dungeon List");
        for (int i = 0; i < dungeonNames.Length; i++)
        {
            // The name is copied into a local inside the loop, so each button's lambda keeps its
            // own dungeon.
            string dungeonName = dungeonNames[i];
            // Only i == 0 starts active. For i = 1 the button is stored in dungeon2, and so on up
            // to dungeon5 for i = 4.
            Button enterDungeon = MakeButton(dungeonName, requirements.gameObject, () => changer.EnterDungeon(dungeonName), i == 0);
            if (i > 0) Set(requirements, "dungeon" + (i + 1), enterDungeon.gameObject);
        }
        // The whole list starts hidden. Clicking Dungeons flips it using activeSelf.
        requirements.gameObject.SetActive(false);
        bars.dungeonButton.onClick.AddListener(() => requirements.gameObject.SetActive(!requirements.gameObject.activeSelf));

        MakeText("Gold Text").gameObject.AddComponent<GoldText>();
        MakeText("Medal Text").gameObject.AddComponent<MedalText>();
        Button addGold = MakeButton("Add Gold", null, null);
        // The AddGold component lives on its own button, and its Add100Gold is the click action.
        addGold.onClick.AddListener(addGold.gameObject.AddComponent<AddGold>().Add100Gold);
        MakeMusicToggle();
    }

    private void BuildBattle()
    {
        CombatSystem combat = Add<CombatSystem>("Combat System");
        combat.monsterFactoryReference = Add<MonsterFactory>("Monster Factory");
        combat.monsterFactoryReference.monsterBase = Engine.MakePrefab("Monster");
        combat.monsterFactoryReference.monsterBase.AddComponent<Monster>();
        combat.healTextPrefab = Engine.MakePrefab("Heal Text");
        combat.healTextPrefab.AddComponent<Text>();
        combat.missTextPrefab = Engine.MakePrefab("Miss Text");
        combat.missTextPrefab.AddComponent<Text>().text = "Miss";
        combat.damageTextPrefab = Engine.MakePrefab("Damage Text");
        combat.damageTextPrefab.AddComponent<Text>();

        // The room background is found by its "Room BG" tag, not through a CombatSystem field.
        Add<Image>("Room BG").gameObject.tag = "Room BG";
        combat.dungeonNameText = MakeText("Dungeon Name");
        combat.currentRoomNumberText = MakeText("Room Number");
        combat.previousRoomButton = MakeButton("Previous Room", null, combat.MoveToPreviousRoom);
        combat.nextRoomButton = MakeButton("Next Room", null, combat.MoveToNextRoom);

        combat.monsterPositions = new Image[4];
        combat.monsterHealthBars = new GameObject[4];
        combat.monsterHealthText = new Text[4];
        // Four monster slots. Each slot has an Image that acts as a button, a hidden health bar,
        // and a text under that bar.
        for (int i = 0; i < 4; i++)
        {
            // The 1-based slot is copied per iteration, so Monster 1 passes 1 to
            // OnMonsterImageClick.
            int n = i + 1;
            combat.monsterPositions[i] = MakeButton("Monster " + n, null, () => combat.OnMonsterImageClick(n)).GetComponent<Image>();
            // The slot Image starts disabled, so clicks on it are refused until it is enabled.
            combat.monsterPositions[i].enabled = false;
            combat.monsterHealthBars[i] = Make("Monster Health Bar " + n, null, false);
            combat.monsterHealthBars[i].AddComponent<Slider>();
            combat.monsterHealthText[i] = MakeText("Monster Health Text " + n, combat.monsterHealthBars[i]);
        }

        combat.characterGroup = Make("Characters");
        for (int n = 1; n <= 4; n++)
        {
            int slot = n;
            // Every character button holds children with the same names. "Character Button
            // 3/Health Bar" picks one out.
            GameObject hero = MakeButton("Character Button " + n, combat.characterGroup, () => combat.UpdateCurrentlySelectedCharacter(slot)).gameObject;
            Add<Slider>("Health Bar", hero);
            foreach (string text in new[] { "Character Health Text", "Character Name Text", "Character Level Text", "Character Damage Text", "Character DPS Text" })
            {
                MakeText(text, hero);
            }
            // LevelUpCharacter1 to LevelUpCharacter4 are looked up by name and invoked by
            // reflection. If the method is missing, the click throws a NullReferenceException. An
            // exception inside the method arrives wrapped in a TargetInvocationException. Run
            // prints either one.
            MethodInfo levelUp = typeof(CombatSystem).GetMethod("LevelUpCharacter" + n);
            GameObject levelUpButton = MakeButton("Level Up Button", hero, () => levelUp.Invoke(combat, null)).gameObject;
            // Hover over a level-up button is simulated with "enter" and "exit" on its path.
            enter[levelUpButton] = () => combat.LevelUpTooltipEnter(slot);
            exit[levelUpButton] = () => combat.LevelUpTooltipExit(slot);
            GameObject tooltip = Make("Level Up Tooltip " + n, null, false);
            MakeText("Text", tooltip);
            // Each tooltip is its own hidden root object, stored in character1ToolTip to
            // character4ToolTip. A position object goes into characterPos1 to characterPos4.
            Set(combat, "character" + n + "ToolTip", tooltip);
            Set(combat, "characterPos" + n, Make("Character Position " + n).transform);
        }

        combat.abilityGroup = Make("Abilities");
        AbilityManager abilities = Add<AbilityManager>("Ability Manager");
        AbilityIcons icons = Add<AbilityIcons>("Ability Icons");
        // The ability manager, combat system and icons reference one another. All four links are
        // set here.
        abilities.combatSystemReference = combat;
        combat.abilityManagerReference = abilities;
        icons.combatSystem = combat;
        combat.abilitiesIcon = icons;
        for (int n = 1; n <= 3; n++)
        {
            int slot = n;
            MethodInfo use = typeof(AbilityManager).GetMethod("Ability" + n);
            Button ability = MakeButton("Ability " + n, combat.abilityGroup, () => use.Invoke(abilities, null));
            enter[ability.gameObject] = () => abilities.UpdateTooltipPressed(slot);
            exit[ability.gameObject] = abilities.UpdateTooltipClear;
            // Each ability button's Image becomes one of the three icons AbilityIcons swaps
            // sprites on.
            icons.abilityIcons[n - 1] = ability.GetComponent<Image>();
            // The ability's button, slider and text go into fields numbered by slot, from
            // ability1Button to ability3Text.
            Set(abilities, "ability" + n + "Button", ability);
            Set(abilities, "ability" + n + "Slider", Add<Slider>("Ability " + n + " Slider", combat.abilityGroup));
            Set(abilities, "ability" + n + "Text", MakeText("Ability " + n + " Text", combat.abilityGroup));
        }
        abilities.tooltipReference = Make("Ability Tooltip", null, false);
        abilities.tooltipText = MakeText("Ability Tooltip Text", abilities.tooltipReference);

        combat.limit = Add<Limit>("Limit");
        combat.limit.colorBar = Add<Image>("Limit Bar", combat.limit.gameObject);
        combat.limit.colorText = MakeText("Limit Text", combat.limit.gameObject, "LIMIT");
        combat.limit.limitSlider = Add<Slider>("Limit Slider", combat.limit.gameObject);

        // Both notification fields point at the same text object. The notification starts hidden
        // and is shared by combat and icons.
        MyNotification notification = Add<MyNotification>("Notification");
        notification.realtext = MakeText("Notification Text", notification.gameObject);
        notification.text = notification.realtext.gameObject;
        notification.gameObject.SetActive(false);
        combat.notification = notification;
        icons.notification = notification;

        combat.victoryGroup = Make("Victory Group");
        // The Victory component sits on the victory group itself, so victory.gameObject and
        // victoryGroup are the same object.
        Victory victory = combat.victoryGroup.AddComponent<Victory>();
        victory.notification = notification;
        victory.combatSystem = combat;
        victory.victoryGroup = combat.victoryGroup;
        victory.x = 10f;
        victory.y = 10f;
        victory.shade = Make("Victory Shade", null, false);
        MakeText("Victory Text", victory.gameObject, "Victory!");
        victory.button1 = MakeButton("Fight Again", victory.gameObject, victory.FightAgain);
        victory.button2 = MakeButton("Quit to Town", victory.gameObject, combat.QuitToTown);
        // The group is hidden last, after its buttons exist. Its "Quit to Town" then matches only
        // once it is shown.
        combat.victoryGroup.SetActive(false);

        Button menuButton = MakeButton("Menu", null, null);
        ViewMenuWindow menu = Add<ViewMenuWindow>("Menu Window");
        menuButton.onClick.AddListener(menu.OnOff);
        menu.pauseShade = Make("Menu Shade", null, false);
        menu.abilitiesIcon = icons;
        GameObject screens = Make("Menu Screens", menu.gameObject);
        menu.statusScreen = Make("Status Screen", screens);
        GameObject characters = Make("Characters", menu.statusScreen);
        // The status screen has a block per character with seven stat texts and a Level Up button.
        // That button calls ViewMenuWindow.LevelUpCharacterN by reflection.
        for (int n = 1; n <= 4; n++)
        {
            GameObject character = Make("Character " + n, characters);
            foreach (string text in new[] { "Name Text", "Level Text", "HP Text", "DMG Text", "DPS Text", "ARMOR Text", "RES Text" })
            {
                MakeText(text, character);
            }
            MethodInfo levelUp = typeof(ViewMenuWindow).GetMethod("LevelUpCharacter" + n);
            MakeButton("Level Up", character, () => levelUp.Invoke(menu, null));
        }
        // Only the status screen starts visible. The tab buttons switch to the abilities and
        // options screens.
        menu.abilitiesScreen = Make("Abilities Screen", screens, false);
        menu.optionsScreen = Make("Options Screen", screens, false);
        MakeMusicToggle(menu.optionsScreen);
        // This shares its name with the victory button, so Find returns whichever of the two is
        // active, the earlier-made one if both are.
        MakeButton("Quit to Town", menu.optionsScreen, combat.QuitToTown);
        MakeButton("Status Tab", menu.gameObject, menu.DrawStatusTab);
        MakeButton("Abilities Tab", menu.gameObject, menu.DrawAbilitiesTab);
        MakeButton("Options Tab", menu.gameObject, menu.DrawOptionsTab);
        menu.gameObject.SetActive(false);

        // The battle tutorial starts closed, and Help calls its Tutor.
        MakeButton("Help", null, MakeTutorial(false).Tutor);
        // HealHP is added with no fields set.
        Add<HealHP>("Heal HP");
        MakeText("Gold Text").gameObject.AddComponent<GoldText>();
    }

    private void BuildGameOver()
    {
        GameOver gameOver = Add<GameOver>("Game Over");
        MakeText("Game Over Text", null, "Game Over");
        MakeButton("Town", null, gameOver.QuitToTown);
    }

    private void BuildTutorial()
    {
        SceneChanger changer = Add<SceneChanger>("Scene Changer");
        // Opened at once, this shows screen one and its shade.
        MakeTutorial(true);
        MakeButton("Back", null, () => changer.LoadScene("title"));
    }

    private void BuildAd()
    {
        SceneChanger changer = Add<SceneChanger>("Scene Changer");
        MakeText("Ad Text", null, "An ad would play here (stand-in: no ad service).");
        MakeButton("Back", null, () => changer.LoadScene("title"));
    }
}
