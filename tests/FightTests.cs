/*
 * Drives a full fight through the `Game` harness and checks what the screen and the fight state
 * show after each step. Each test starts through `Fight()`, which fixes the random seed, passes
 * the start menu and skips the intro. The controller, player and enemy are looked up again by name
 * on each access, so they still resolve after a fresh `Fight()`. `Deal` and `Play` set the cards a
 * test needs before it drags them onto the played slots. Throughout, a null result from
 * `Game.Click` is treated as an accepted click and a non-null one as a refused click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using Cinemachine;
using Xunit;

public class FightTests
{
    static Fight_Controller Fc => GameObject.Find("Fight_Controller").GetComponent<Fight_Controller>();
    static Player ThePlayer => GameObject.Find("Player").GetComponent<Player>();
    static Enemy TheEnemy => GameObject.Find("Enemy").GetComponent<Enemy>();

    // From the start menu through the intro into the fight, with the hand dealt
    static void Fight()
    {
        // A fixed seed makes the dealt hands and the hit, dodge and enemy choices repeat from run
        // to run, so waits and values stay stable.
        Random.InitState(7);
        Game.Start();
        Game.Click("Start");
        // Escape skips the intro and goes straight to the fight, as `MenuTests` checks.
        Game.Escape();
    }

    /// <summary>
    /// Gives null when the slot holds no dealt card, for example after that card has been dragged
    /// away.
    /// </summary>
    static GameObject CardIn(string slot) => GameObject.Find(slot).transform.Find("CardPrefab(Clone)")?.gameObject;

    /// <summary>
    /// Reads the text of one named part of a card, such as "Name" or "Cost".
    /// </summary>
    static string Shown(GameObject card, string part) => card.transform.Find(part).GetComponent<TMP_Text>().text;

    // Puts a card of the deck in a hand slot, as SpawnPlayerCards deals it
    static void Deal(string slot, string name)
    {
        card dealt = Fc.cards.First(c => c.name == name);
        var controller = CardIn(slot).GetComponent<CardController>();
        controller.thisCardName = dealt.name;
        controller.thisCardCost = dealt.cost;
        controller.thisCardType = dealt.type;
        controller.thisCardAttack = dealt.attack;
        controller.thisCardMagic = dealt.magic;
        controller.thisCardHeal = dealt.heal;
    }

    // Plays two cards from the first hand slots that hold one
    static void Play(string first, string second)
    {
        // Skips emptied slots, so a second `Play` in the same turn uses the next two filled slots.
        // For example, it uses Slot3 and Slot4 once Slot1 and Slot2 have been played.
        string[] slots = Enumerable.Range(1, 5).Select(i => "Slot" + i).Where(slot => CardIn(slot) != null).ToArray();
        Deal(slots[0], first);
        Deal(slots[1], second);
        Game.Drag(slots[0], "PlayedCard1");
        Game.Drag(slots[1], "PlayedCard2");
    }

    /// <summary>
    /// A popup is looked up as a spawned child of the fighter, so this gives null before it
    /// appears.
    /// </summary>
    static TMP_Text Popup(string fighter, string popup) => GameObject.Find(fighter).transform.Find(popup + "(Clone)")?.GetComponent<TMP_Text>();

    [Fact]
    public void EveryHandSlotIsDealtACardOfTheDeckAndRefilledAfterTheTurn()
    {
        Fight();
        // Each slot must hold exactly one card, and every shown text and sprite must match the one
        // deck entry with the shown name.
        card[] deck = Fc.cards.ToArray();
        for (int i = 1; i <= 5; i++)
        {
            Assert.Equal(1, GameObject.Find("Slot" + i).transform.childCount);
            GameObject shown = CardIn("Slot" + i);
            card dealt = deck.Single(c => c.name == Shown(shown, "Name"));
            Assert.Equal(new[] { dealt.description, dealt.cost.ToString(), dealt.attack.ToString(), dealt.magic.ToString(), dealt.heal.ToString() },
                new[] { "Desc", "Cost", "Attack", "Magic", "Heal" }.Select(part => Shown(shown, part)));
            Assert.Equal(dealt.type, shown.transform.Find("Card_Type_BG").GetComponent<Image>().sprite.name);
            Assert.Equal(dealt.name, shown.transform.Find("Card_Image_BG").Find("Card_Image").GetComponent<Image>().sprite.name);
        }

        Game.Drag("Slot1", "PlayedCard1");
        Assert.Null(CardIn("Slot1"));
        // Ending the turn refills the emptied slot and clears the played slot.
        Assert.Null(Game.Click("EndTurn"));
        Assert.NotNull(CardIn("Slot1"));
        Assert.False(string.IsNullOrEmpty(Shown(CardIn("Slot1"), "Name")));
        Assert.Null(CardIn("PlayedCard1"));
    }

    [Fact]
    public void ACardMovesToTheHandSlotItIsDroppedOnAndSnapsBackWhenDroppedOnNothing()
    {
        Fight();
        GameObject moved = CardIn("Slot1");
        Game.Drag("Slot1", "Slot2");
        Assert.Same(GameObject.Find("Slot2").transform, moved.transform.parent);
        Assert.Equal(new Vector3(0, 0, 0), moved.transform.localPosition);

        GameObject dropped = CardIn("Slot3");
        Vector3 before = dropped.transform.localPosition;
        // "none" is a drop target that doesn't exist, so the card must keep both its parent and
        // its position.
        Game.Drag("Slot3", "none");
        Assert.Same(GameObject.Find("Slot3").transform, dropped.transform.parent);
        Assert.Equal(before, dropped.transform.localPosition);
    }

    [Fact]
    public void PlayedSlotsTakeCardsOnlyWhileTheMovesCoverThemAndOnlyInThePlayersTurn()
    {
        Fight();
        Deal("Slot1", "Tidal Wave");
        Deal("Slot2", "Lightning");
        GameObject first = CardIn("Slot1");
        Game.Drag("Slot1", "PlayedCard1");
        Assert.Same(GameObject.Find("PlayedCard1").transform, first.transform.parent);
        Game.Drag("Slot2", "PlayedCard2");
        // Tidal Wave and Lightning together cost all 8 moves, so the third drag below must be
        // refused.
        Assert.Equal(0, ThePlayer.currentMoves);

        GameObject refused = CardIn("Slot3");
        Vector3 before = refused.transform.localPosition;
        Game.Drag("Slot3", "PlayedCard1");
        Assert.Same(GameObject.Find("Slot3").transform, refused.transform.parent);
        Assert.Equal(before, refused.transform.localPosition);

        Game.Click("EndTurn");
        Assert.Equal(FightState.EnemyTurn, Fc.fightState);
        GameObject late = CardIn("Slot4");
        // Once the enemy's turn starts, drops on a played slot are refused even though moves are
        // back.
        Game.Drag("Slot4", "PlayedCard1");
        Assert.Same(GameObject.Find("Slot4").transform, late.transform.parent);
        Assert.Null(CardIn("PlayedCard1"));
    }

    [Fact]
    public void ACombosActionIsItsHighestTotalTimesTheElementPair()
    {
        Fight();
        Play("Fireball", "Flame Spirit");
        Assert.Equal("Magic", Fc.actionType);
        // The combo gives a single action type and value, and both played slots show the fire
        // particle colour with the impact sound.
        Assert.Equal(18f, Fc.cardsValue);
        Color fire = new Color32(236, 140, 5, 255);
        foreach (string slot in new[] { "PlayedCard1", "PlayedCard2" })
            Assert.Equal(fire, GameObject.Find(slot).GetComponentInChildren<ParticleSystem>().main.startColor.colorMin);
        Assert.Same(Fc.impactClip, Fc.effectsSource.clip);
        Assert.True(Fc.effectsSource.isPlaying);

        var pairs = new (string first, string second, string action, float value)[]
        {
            ("Fireball", "Tidal Wave", "Attack", 7f),
            ("Healing Spring", "Bloom", "Heal", 19.5f),
            ("Rockslide", "Fireball", "Attack", 15.6f),
            ("Thorn Lash", "Breeze", "Attack", 5f),
        };
        foreach (var pair in pairs)
        {
            // The fight restarts for each pair, so every pair starts with 8 moves and a fresh
            // hand.
            Fight();
            int cost = Fc.cards.Where(c => c.name == pair.first || c.name == pair.second).Sum(c => c.cost);
            Play(pair.first, pair.second);
            Assert.Equal(pair.action, Fc.actionType);
            // Values such as 19.5 and 15.6 are floats, so they are compared to 3 decimals.
            Assert.Equal(pair.value, Fc.cardsValue, 3);
            // Both cards' costs are taken from the 8 moves, and both played slots are emptied once
            // the combo resolves.
            Assert.Equal(8 - cost, ThePlayer.currentMoves);
            Assert.Null(CardIn("PlayedCard1"));
            Assert.Null(CardIn("PlayedCard2"));
        }
    }

    [Fact]
    public void AnAttackHitsOrIsDodgedAndAHealNeverPassesFullHealth()
    {
        Fight();
        // With defence 0 the hit cannot be dodged, and with defence 100 further down it is always
        // dodged.
        TheEnemy.defenceVal = 0;
        float health = TheEnemy.currentHealth;
        Play("Rockslide", "Fireball");
        Game.Wait(2.5f);
        // The damage is the combo value 15.6 times the player's attack, compared to 2 decimals.
        Assert.Equal(health - 15.6f * ThePlayer.attackVal, TheEnemy.currentHealth, 2);

        Fight();
        TheEnemy.defenceVal = 100;
        health = TheEnemy.currentHealth;
        Play("Rockslide", "Fireball");
        Game.Wait(1.5f);
        Assert.Equal("Dodge!", Popup("Enemy", "DodgePopup").text);
        Assert.Equal(health, TheEnemy.currentHealth);

        Fight();
        ThePlayer.currentHealth = 10;
        Play("Stone Skin", "Breeze");
        Game.Wait(1.1f);
        // Stone Skin with Breeze heals 6 times `healVal`. The same heal repeated from the
        // now-raised health must stop at `startingHealth`.
        Assert.Equal(10 + 6 * ThePlayer.healVal, ThePlayer.currentHealth);
        Play("Stone Skin", "Breeze");
        Game.Wait(1.1f);
        Assert.Equal(ThePlayer.startingHealth, ThePlayer.currentHealth);
    }

    [Fact]
    public void AMagicComboHitsTheEnemyForValueTimesMagic()
    {
        Fight();
        TheEnemy.defenceVal = 0;
        ThePlayer.magicVal = 15;
        float health = TheEnemy.currentHealth;
        Play("Lightning", "Breeze");
        Assert.Equal("Magic", Fc.actionType);
        Game.Wait(2.3f);
        // The combo value 26 times a magic of 15 gives 390, which the enemy's damage popup shows
        // as "-390".
        Assert.Equal(health - 26 * 15, TheEnemy.currentHealth);
        Assert.Equal("-390", Popup("Enemy", "DamagePopup").text);
    }

    [Fact]
    public void EndTurnLetsTheEnemyAttackOrHealThenGivesThePlayerEightMoves()
    {
        Fight();
        ThePlayer.defenceVal = 0;
        Play("Stone Skin", "Breeze");
        // The player starts with 8 moves, and Stone Skin with Breeze cost 3, which leaves 5.
        Assert.Equal(5, ThePlayer.currentMoves);
        Assert.Null(Game.Click("EndTurn"));
        // The second click lands in the enemy's turn and is refused.
        Assert.NotNull(Game.Click("EndTurn"));
        Game.Wait(2.5f);
        Assert.Equal(FightState.PlayerTurn, Fc.fightState);
        Assert.Equal(8, ThePlayer.currentMoves);
        Assert.True(ThePlayer.currentHealth < ThePlayer.startingHealth);

        ThePlayer.defenceVal = 100;
        ThePlayer.currentHealth = ThePlayer.startingHealth;
        TheEnemy.currentHealth = 1;
        // The enemy sits at 1 health while every attack it makes is dodged. The loop runs until it
        // heals, capped at 10 turns so it cannot spin forever if the enemy keeps attacking.
        for (int turn = 0; turn < 10 && TheEnemy.currentHealth == 1; turn++)
        {
            Game.Click("EndTurn");
            Game.Wait(2.5f);
        }
        Assert.True(TheEnemy.currentHealth > 1);
        Assert.Equal(ThePlayer.startingHealth, ThePlayer.currentHealth);
    }

    [Fact]
    public void WinningOffersOneUpgradeThenContinueBringsAStrongerEnemy()
    {
        Fight();
        Enemy enemy = TheEnemy;
        float firstHealth = enemy.startingHealth;
        enemy.defenceVal = 0;
        enemy.currentHealth = 1;
        Play("Rockslide", "Fireball");
        Game.Wait(6);
        Assert.NotNull(GameObject.Find("WinText"));
        Assert.NotNull(GameObject.Find("UpgradeWindow"));
        // Continue is refused until an upgrade is chosen, and only one upgrade is accepted.
        Assert.NotNull(Game.Click("Continue"));

        Assert.Null(Game.Click("AttackUp"));
        Assert.Equal(12, ThePlayer.attackVal);
        Assert.NotNull(Game.Click("HealUp"));
        Assert.Null(Game.Click("Continue"));

        Assert.Null(GameObject.Find("EndCanvas"));
        Assert.True(enemy.startingHealth > firstHealth);
        Assert.Equal(enemy.startingHealth, enemy.currentHealth);
        // The new enemy's name is a first and a last name, each taken from the lists in `Scenes`.
        string[] name = enemy.enemyName.Split(' ');
        Assert.Contains(name[0], Scenes.firstNames);
        Assert.Contains(name[1], Scenes.lastNames);
        // The next fight starts with full moves, a full hand and the enemy at its raised
        // `startingHealth`.
        Assert.Equal(8, ThePlayer.currentMoves);
        Assert.All(Enumerable.Range(1, 5), i => Assert.NotNull(CardIn("Slot" + i)));
    }

    [Fact]
    public void LosingShowsRestartWhichLoadsTheStartMenu()
    {
        Fight();
        ThePlayer.defenceVal = 0;
        ThePlayer.currentHealth = 1;
        Game.Click("EndTurn");
        Game.Wait(6);
        Assert.NotNull(GameObject.Find("LoseText"));
        // After losing, ending the turn is refused and only Restart is left.
        Assert.NotNull(Game.Click("EndTurn"));
        Assert.Null(Game.Click("Restart"));
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheHudFollowsHealthStatsNameAndMovesLeft()
    {
        Fight();
        Play("Stone Skin", "Breeze");
        ThePlayer.currentHealth = 25;
        // The bars scale with current health over starting health, so half the enemy's health
        // gives 0.5 on the x axis.
        TheEnemy.currentHealth = TheEnemy.startingHealth / 2;
        Game.Wait(0.1f);
        Assert.Equal(0.25f, GameObject.Find("PlayerHealthBar").transform.localScale.x);
        Assert.Equal(0.5f, GameObject.Find("EnemyHealthBar").transform.localScale.x, 3);
        Assert.Equal(TheEnemy.attackVal.ToString("F0"), GameObject.Find("EnemyAttack").GetComponent<TMP_Text>().text);
        Assert.Equal(ThePlayer.magicVal.ToString("F0"), GameObject.Find("PlayerMagic").GetComponent<TMP_Text>().text);
        Assert.Equal(TheEnemy.healVal.ToString("F0"), GameObject.Find("EnemyHeal").GetComponent<TMP_Text>().text);
        Assert.Equal(TheEnemy.enemyName, GameObject.Find("EnemyName").GetComponent<TMP_Text>().text);
        // With 5 of 8 moves left, only the first 5 move icons are shown.
        Assert.Equal(new[] { true, true, true, true, true, false, false, false },
            Enumerable.Range(1, 8).Select(i => GameObject.Find("Move" + i).GetComponent<Image>().enabled));
    }

    [Fact]
    public void PopupsShowDamageHealAndDodgeForASecond()
    {
        Fight();
        TheEnemy.defenceVal = 0;
        ThePlayer.defenceVal = 100;
        Play("Thorn Lash", "Fireball");
        Game.Wait(2.3f);
        TMP_Text damage = Popup("Enemy", "DamagePopup");
        Assert.Equal("-120", damage.text);
        Assert.Equal((Color)new Color32(255, 50, 0, 255), damage.color);

        Play("Stone Skin", "Breeze");
        Game.Wait(0.6f);
        TMP_Text heal = Popup("Player", "HealPopup");
        Assert.Equal("+60", heal.text);
        Assert.Equal((Color)new Color32(0, 219, 10, 255), heal.color);
        Game.Wait(1);
        // Unity's `==` reports a destroyed object as null, so this checks that both popups have
        // removed themselves after about a second.
        Assert.True(damage == null && heal == null);

        Game.Click("EndTurn");
        // Player defence is 100, so the enemy's attack this turn must show a dodge.
        Game.Wait(1.2f);
        TMP_Text dodge = Popup("Player", "DodgePopup");
        Assert.Equal("Dodge!", dodge.text);
        Game.Wait(1);
        Assert.True(dodge == null);
    }

    [Fact]
    public void EscapeOpensAndClosesThePauseMenuWhoseQuitEndsTheGame()
    {
        Fight();
        Assert.Null(GameObject.Find("PauseMenu"));
        Game.Escape();
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Game.Escape();
        Assert.Null(GameObject.Find("PauseMenu"));
        // The third Escape reopens the menu so that PauseQuit can be clicked.
        Game.Escape();
        Assert.Null(Game.Click("PauseQuit"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ACameraShakeStartsAtItsIntensityAndFadesToZero()
    {
        Fight();
        var noise = GameObject.Find("CM vcam").GetComponent<CinemachineBasicMultiChannelPerlin>();
        // `ShakeCam(5, 1)` shakes at intensity 5 for 1 second. The ranges leave room for frame
        // timing: near 5 at the start, between 2 and 3 at about half-time, and exactly 0 once the
        // time is up.
        CameraShake.Instance.ShakeCam(5, 1);
        Game.Wait(0.02f);
        Assert.InRange(noise.m_AmplitudeGain, 4.8f, 5f);
        Game.Wait(0.5f);
        Assert.InRange(noise.m_AmplitudeGain, 2f, 3f);
        Game.Wait(0.6f);
        Assert.Equal(0f, noise.m_AmplitudeGain);
    }
}
