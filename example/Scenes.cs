/*
 * Builds the game's scenes in code for the Engine stub. Register adds the three builders in order,
 * so build index 0, 1 and 2 run BuildStart, BuildIntro and BuildMain. Engine calls a builder while
 * it holds back Awake, so every object and field is in place before any script wakes. The builders
 * share four helpers: Make creates an object with its components and parent, Text and Btn add a
 * text or a button, and Set writes a field by reflection. Btn also records each button's action in
 * clicks, which Game.Click calls. Deck turns every line of cards.csv after the header into a card,
 * reading comma-separated columns for name, description, cost, type, attack, magic and heal, and
 * gives each card a blank sprite named after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cinemachine;

// The three scenes of the build, made in code as the editor would save them: 0 start menu, 1 intro, 2 the fight.
// Sprites and audio clips are blank placeholders that only have a name.
public static class Scenes
{
    // What each button calls, as the editor wires its OnClick
    public static readonly Dictionary<Button, Action> clicks = new Dictionary<Button, Action>();

    /// <summary>
    /// Each element names a sprite that is set on the card prefab's field of that name plus BG,
    /// such as fireBG.
    /// </summary>
    public static readonly string[] elements = { "fire", "water", "earth", "nature", "air" };
    public static readonly string[] firstNames = { "Grim", "Mossy", "Old", "Pale" };
    public static readonly string[] lastNames = { "Gnasher", "Bonehand", "Stormcaller" };

    public static void Register()
    {
        Engine.AddScene("Start", BuildStart);
        Engine.AddScene("Intro", BuildIntro);
        Engine.AddScene("Main", BuildMain);
    }

    // The deck, one card a line of cards.csv
    public static List<card> Deck() => File.ReadLines(Path.Combine(AppContext.BaseDirectory, "cards.csv")).Skip(1)
        .Select(line => line.Split(','))
        .Select(f => new card { name = f[0], description = f[1], cost = int.Parse(f[2]), type = f[3], attack = float.Parse(f[4]), magic = float.Parse(f[5]), heal = float.Parse(f[6]), art = new Sprite { name = f[0] } })
        .ToList();

    static void BuildStart()
    {
        var menu = Make("StartMenu", null, typeof(StartMenu)).GetComponent<StartMenu>();
        Btn("Start", menu.transform, menu.StartBtn);
        Btn("Quit", menu.transform, menu.QuitBtn);
        var music = Make("Music", null, typeof(AudioSource), typeof(MusicController)).GetComponent<MusicController>();
        music.musSource = music.GetComponent<AudioSource>();
        music.musSource.clip = new AudioClip { name = "Menu music" };
    }

    static void BuildIntro()
    {
        var intro = Make("Intro", null, typeof(Intro)).GetComponent<Intro>();
        string[] lines = { "The elements have fallen out of balance.", "Only a master of the cards can bring them back together.", "Your first foe awaits." };
        for (int i = 0; i < lines.Length; i++)
        {
            // Each line is a text object, Text1 to Text3, that starts inactive, so Game.Screen
            // doesn't list it. It is stored in the Intro field text1, text2 or text3.
            GameObject text = Text("Text" + (i + 1), intro.transform, lines[i]).gameObject;
            text.SetActive(false);
            Set(intro, "text" + (i + 1), text);
        }
    }

    static void BuildMain()
    {
        var fc = Make("Fight_Controller", null, typeof(Fight_Controller)).GetComponent<Fight_Controller>();
        // The object holds two AudioSources, and GetComponent would only ever return the first.
        // Each one is therefore kept in its own field as soon as it is added.
        fc.musicSource = fc.gameObject.AddComponent<AudioSource>();
        fc.musicSource.clip = new AudioClip { name = "Fight music" };
        fc.effectsSource = fc.gameObject.AddComponent<AudioSource>();
        fc.impactClip = new AudioClip { name = "Impact" };
        fc.cards = Deck();

        // The popups are prefabs outside the scene, shared by both fighters. Fighter relies on
        // this order: damage, heal, dodge.
        GameObject[] popups = { Popup("DamagePopup", typeof(PopupText), ""), Popup("HealPopup", typeof(PopupText), ""), Popup("DodgePopup", typeof(DodgeText), "Dodge!") };
        var player = Fighter("Player", typeof(Player), popups);
        Set(player, "playerAni", player.gameObject.AddComponent<Animator>());
        var enemy = Fighter("Enemy", typeof(Enemy), popups);
        Set(enemy, "enemies", new[] { Engine.Prefab(Make("Goblin", null, typeof(Animator))), Engine.Prefab(Make("Skeleton", null, typeof(Animator))) });
        Set(enemy, "firstNames", firstNames);
        Set(enemy, "lastNames", lastNames);
        Set(player, "target", enemy.gameObject);
        Set(enemy, "target", player.gameObject);
        Set(fc, "player", player);
        Set(fc, "enemy", enemy);

        Transform canvas = Make("UI_Canvas", null, typeof(Canvas), typeof(Player_Controller)).transform;
        // The slots are named Slot1 to Slot5, which are the FROM names that Game.Drag takes.
        fc.cardSlots = Enumerable.Range(1, 5).Select(i => Make("Slot" + i, canvas, typeof(CardSlot))).ToArray();
        // The inner Make puts PlayedCard1 under the canvas, and the outer one gives it a Particles
        // child. That child's ParticleSystem is what Fight_Controller receives.
        Set(fc, "playedCard1PS", Make("Particles", Make("PlayedCard1", canvas, typeof(PlayedCardSlot1)).transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        Set(fc, "playedCard2PS", Make("Particles", Make("PlayedCard2", canvas, typeof(PlayedCardSlot2)).transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        Set(fc, "endTurnBtn", Btn("EndTurn", canvas, fc.EndTurnBtn));

        // These eight images, Move1 to Move8, are handed to both HUDs below, and Game.Screen
        // counts the enabled ones.
        GameObject[] moves = Enumerable.Range(1, 8).Select(i => Make("Move" + i, canvas, typeof(Image))).ToArray();
        TextMeshProUGUI enemyName = Text("EnemyName", canvas, "");
        foreach (Component fighter in new Component[] { player, enemy })
        {
            string who = fighter.gameObject.name;
            // The HUDs are named PlayerHUD and EnemyHUD. healthRemaining is a bare child object
            // whose x scale Game.Screen prints as health.
            var hud = Make(who + "HUD", canvas, typeof(PlayerInfoVisuals)).GetComponent<PlayerInfoVisuals>();
            hud.player = fighter.gameObject;
            hud.healthRemaining = Make(who + "HealthBar", hud.transform);
            hud.baseAttackStat_Text = Text(who + "Attack", hud.transform, "");
            hud.baseMagicStat_Text = Text(who + "Magic", hud.transform, "");
            hud.baseHealStat_Text = Text(who + "Heal", hud.transform, "");
            Set(hud, "enemyName", enemyName);
            for (int i = 0; i < moves.Length; i++) Set(hud, "move" + (i + 1), moves[i]);
        }

        GameObject end = Make("EndCanvas", canvas);
        Set(fc, "EndCanavs", end);
        Set(fc, "winText", Text("WinText", end.transform, "You won!").gameObject);
        Set(fc, "loseText", Text("LoseText", end.transform, "You lost...").gameObject);
        var upgrades = Make("UpgradeWindow", end.transform, typeof(Upgrades)).GetComponent<Upgrades>();
        Set(fc, "upgradeWindow", upgrades.gameObject);
        Set(upgrades, "attackUpBtn", Btn("AttackUp", upgrades.transform, upgrades.UpgradeAttack));
        Set(upgrades, "healUpBtn", Btn("HealUp", upgrades.transform, upgrades.UpgradeHeal));
        Set(upgrades, "defenceUpBtn", Btn("DefenceUp", upgrades.transform, upgrades.UpgradeDefence));
        Set(upgrades, "continueBtn", Btn("Continue", upgrades.transform, fc.ContinueBtn));
        // The Continue button sits in the upgrade window but runs Fight_Controller.ContinueBtn.
        // Fight_Controller's continueBtn field gets the button's GameObject, looked up by name.
        Set(fc, "continueBtn", upgrades.transform.Find("Continue").gameObject);
        Set(fc, "restartBtn", Btn("Restart", end.transform, fc.RestartBtn).gameObject);
        // Every child and the end canvas itself start inactive, and the Awaken that Load runs
        // after the build skips inactive objects. Their scripts, Upgrades included, get Awake only
        // when they first become active, and until then Find and Game.Screen don't see them.
        foreach (Transform child in end.transform) child.gameObject.SetActive(false);
        end.SetActive(false);

        var pause = canvas.GetComponent<Player_Controller>();
        pause.pauseMenuGO = Make("PauseMenu", canvas);
        Text("PauseText", pause.pauseMenuGO.transform, "Paused");
        Btn("PauseQuit", pause.pauseMenuGO.transform, pause.QuitGame);

        // The noise component sits on the camera's own object because the stub's
        // GetCinemachineComponent looks for it there.
        Make("CM vcam", null, typeof(CinemachineVirtualCamera), typeof(CinemachineBasicMultiChannelPerlin), typeof(CameraShake));

        // Listing RectTransform makes the object's transform a RectTransform. Prefab takes the
        // card out of the scene so it is only ever copied, and each copy gets the name
        // CardPrefab(Clone).
        GameObject cardPrefab = Engine.Prefab(Make("CardPrefab", null, typeof(RectTransform), typeof(CanvasGroup), typeof(CardController), typeof(DragDrop)));
        var cardController = cardPrefab.GetComponent<CardController>();
        foreach (string field in new[] { "Name", "Desc", "Cost", "Attack", "Magic", "Heal" })
            Set(cardController, "card" + field + "Text", Text(field, cardPrefab.transform, ""));
        // Card_Type_BG, and Card_Image_BG with its Card_Image child, are the exact paths from
        // which Game.Screen reads the background and art sprites.
        Make("Card_Type_BG", cardPrefab.transform, typeof(Image));
        Make("Card_Image", Make("Card_Image_BG", cardPrefab.transform, typeof(Image)).transform, typeof(Image));
        foreach (string element in elements) Set(cardController, element + "BG", new Sprite { name = element });
        Set(fc, "cardPrefab", cardPrefab);
    }

    // Player or Enemy: sounds, a target, and the damage, heal and dodge popups
    static MonoBehaviour Fighter(string name, Type script, GameObject[] popups)
    {
        // Components come in the order Transform, AudioSource, script. AudioSource is not a
        // MonoBehaviour, so GetComponent<MonoBehaviour> returns the Player or Enemy script.
        var fighter = Make(name, null, typeof(AudioSource), script).GetComponent<MonoBehaviour>();
        Set(fighter, "effectsSource", fighter.GetComponent<AudioSource>());
        foreach (string clips in new[] { "hit", "death", "dodge" })
            Set(fighter, clips + "Clips", new[] { new AudioClip { name = name + " " + clips } });
        Set(fighter, "damageText", popups[0]);
        Set(fighter, "healText", popups[1]);
        Set(fighter, "dodgeText", popups[2]);
        return fighter;
    }

    static GameObject Popup(string name, Type script, string text)
    {
        GameObject popup = Engine.Prefab(Make(name, null, typeof(RectTransform), typeof(TextMeshPro), script));
        popup.GetComponent<TextMeshPro>().text = text;
        return popup;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // The constructor adds the object to the scene roots, and outside a scene build it also
        // wakes the object. SetParent then moves it from the roots into the parent's children.
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        var tmp = Make(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    static Button Btn(string name, Transform parent, Action click)
    {
        var button = Make(name, parent, typeof(Button)).GetComponent<Button>();
        clicks[button] = click;
        return button;
    }

    // Sets a serialized field, public or private, as the scene file would
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
