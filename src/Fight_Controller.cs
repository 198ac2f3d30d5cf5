/*
 * Runs the turn loop of a card battle. Start fills each empty card slot and opens the player's
 * turn. Update watches for two played cards, plays the matching-type effects, and resolves the
 * pair through CardCheck. CardCheck picks an action from the summed card stats, applies a
 * type-pair multiplier and passes the result to Player.Action. Ending a turn refills the hand,
 * clears the played cards and asks the enemy to attack, and fightState gates both card resolution
 * and the end-turn button. GameWin, GameLose and the end-screen buttons toggle the result canvas,
 * spawn the next enemy or reload the first scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Fight_Controller : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioSource effectsSource;
    public AudioClip impactClip;

    /// <summary>
    /// Gates Update's card resolution and both turn-change methods; outside PlayerTurn, played
    /// pairs are not resolved.
    /// </summary>
    public FightState fightState;

    [SerializeField] GameObject cardPrefab;

    /// <summary>
    /// SpawnPlayerCards draws from this pool uniformly at random, with repeats allowed. It must
    /// hold at least one entry whenever a slot is empty.
    /// </summary>
    public List<card> cards = new List<card>();

    public int playerEmptyCards;
    public int enemyEmptyCards;
    public bool playerTurn;

    public GameObject[] cardSlots;

    [SerializeField] Player player;
    [SerializeField] Enemy enemy;

    [SerializeField] Button endTurnBtn;

    public CardController cardCon1;
    public string playedCard1Type;
    /// <summary>
    /// Update resolves a pair only once both flags are true. ResetPlayedCards clears them, so each
    /// pair resolves once.
    /// </summary>
    public bool card1In;

    public CardController cardCon2;
    public string playedCard2Type;
    public bool card2In;

    public float cardsValue;

    public string actionType;

    float card1attack;
    float card1magic;
    float card1heal;

    float card2attack;
    float card2magic;
    float card2heal;

    float attackTotal;
    float magicTotal;
    float healTotal;

    /// <summary>
    /// totalMoveCost sums these three with currentCardCost every frame, and CardCheck subtracts
    /// that sum from the player's moves.
    /// </summary>
    public int card1cost;
    public int card2cost;
    public int currentCardCost;

    public int totalMoveCost;

    [SerializeField] GameObject EndCanavs;
    [SerializeField] GameObject winText;
    [SerializeField] GameObject loseText;
    [SerializeField] GameObject upgradeWindow;

    [SerializeField] GameObject restartBtn;
    [SerializeField] GameObject continueBtn;

    [SerializeField] ParticleSystem playedCard1PS;
    [SerializeField] ParticleSystem playedCard2PS;

    void Start()
    {
        musicSource.Play();
        fightState = FightState.Start;
        SpawnPlayerCards();
        fightState = FightState.PlayerTurn;



    }

    public void Update()
    {
        // Recomputed each frame, so it holds the current costs when CardCheck subtracts it, before
        // ResetPlayedCards zeroes them.
        totalMoveCost = currentCardCost + card1cost + card2cost;

        // Runs before CardCheck so the totals match the cards now played; an empty slot counts as
        // zero.
        CardStats();
        if (fightState == FightState.PlayerTurn)
        {
            if (card1In && card2In)
            {
                // For a same-type pair, both particle systems take that element's colour before
                // playing with the impact sound. A type outside the five names keeps whatever
                // colour was last set.
                if (cardCon1.thisCardType == cardCon2.thisCardType)
                {
                    Debug.Log("SAME CARDS");
                    if (cardCon1.thisCardType == "fire")
                    {
                        Debug.Log("CHANGE COLOR TO RED");
                        var main1 = playedCard1PS.main;
                        main1.startColor = new ParticleSystem.MinMaxGradient(new Color32(236, 140, 5, 255), new Color32(236, 140, 5, 255));

                        var main2 = playedCard2PS.main;
                        main2.startColor = new ParticleSystem.MinMaxGradient(new Color32(236, 140, 5, 255), new Color32(236, 140, 5, 255));

                    }

                    if (cardCon1.thisCardType == "water")
                    {
                        Debug.Log("CHANGE COLOR TO BLUE");
                        var main1 = playedCard1PS.main;
                        main1.startColor = new ParticleSystem.MinMaxGradient(new Color32(32, 111, 133, 255), new Color32(32, 111, 133, 255));

                        var main2 = playedCard2PS.main;
                        main2.startColor = new ParticleSystem.MinMaxGradient(new Color32(32, 111, 133, 255), new Color32(32, 111, 133, 255));

                    }

                    if (cardCon1.thisCardType == "earth")
                    {
                        Debug.Log("CHANGE COLOR TO BLUE");
                        var main1 = playedCard1PS.main;
                        main1.startColor = new ParticleSystem.MinMaxGradient(new Color32(195, 132, 63, 255), new Color32(195, 132, 63, 255));

                        var main2 = playedCard2PS.main;
                        main2.startColor = new ParticleSystem.MinMaxGradient(new Color32(195, 132, 63, 255), new Color32(195, 132, 63, 255));

                    }

                    if (cardCon1.thisCardType == "nature")
                    {
                        Debug.Log("CHANGE COLOR TO BLUE");
                        var main1 = playedCard1PS.main;
                        main1.startColor = new ParticleSystem.MinMaxGradient(new Color32(62, 221, 91, 255), new Color32(62, 221, 91, 255));

                        var main2 = playedCard2PS.main;
                        main2.startColor = new ParticleSystem.MinMaxGradient(new Color32(62, 221, 91, 255), new Color32(62, 221, 91, 255));

                    }

                    if (cardCon1.thisCardType == "air")
                    {
                        Debug.Log("CHANGE COLOR TO BLUE");
                        var main1 = playedCard1PS.main;
                        main1.startColor = new ParticleSystem.MinMaxGradient(new Color32(201, 203, 203, 255), new Color32(201, 203, 203, 255));

                        var main2 = playedCard2PS.main;
                        main2.startColor = new ParticleSystem.MinMaxGradient(new Color32(201, 203, 203, 255), new Color32(201, 203, 203, 255));
                    }



                    playedCard1PS.Play();
                    playedCard2PS.Play();
                    effectsSource.clip = impactClip;
                    effectsSource.Play();
                }


                // Reached only with both flags set. CardCheck reads both card controllers and ends
                // with ResetPlayedCards, which clears the flags so the pair fires once.
                CardCheck();

                
            }
        }

        if (fightState == FightState.PlayerTurn)
        {
            // Keeps the end-turn button usable only during the player's turn.
            endTurnBtn.interactable = true;
        }
        else
        {
            endTurnBtn.interactable = false;
        }





    }



    /// <summary>
    /// Copies each played card's three stats, using zeros when a slot has no controller, and sums
    /// them pairwise into the totals CardCheck compares.
    /// </summary>
    private void CardStats()
    {
        if (cardCon1 != null)
        {
            card1attack = cardCon1.thisCardAttack;
            card1magic = cardCon1.thisCardMagic;
            card1heal = cardCon1.thisCardHeal;
        }
        else
        {
            card1attack = 0;
            card1magic = 0;
            card1heal = 0;
        }

        if (cardCon2 != null)
        {
            card2attack = cardCon2.thisCardAttack;
            card2magic = cardCon2.thisCardMagic;
            card2heal = cardCon2.thisCardHeal;
        }
        else
        {
            card2attack = 0;
            card2magic = 0;
            card2heal = 0;
        }

        attackTotal = card1attack + card2attack;
        magicTotal = card1magic + card2magic;
        healTotal = card1heal + card2heal;
    }

    /// <summary>
    /// Fills only slots with no child, so cards still held stay and only gaps are refilled. Each
    /// new card copies the fields of one randomly chosen pool entry.
    /// </summary>
    public void SpawnPlayerCards()
    {
        foreach (var slot in cardSlots)
        {
            if (slot.transform.childCount == 0)
            {
                GameObject tempCard = Instantiate(cardPrefab, slot.transform.position, Quaternion.identity);
                tempCard.transform.SetParent(slot.transform);

                // The integer Random.Range excludes its upper bound, so rand lies in 0 to
                // cards.Count - 1.
                int rand = Random.Range(0, cards.Count);
                tempCard.GetComponent<CardController>().thisCardName = cards[rand].name;
                tempCard.GetComponent<CardController>().thisCardDesc = cards[rand].description;
                tempCard.GetComponent<CardController>().thisCardArt = cards[rand].art;
                tempCard.GetComponent<CardController>().thisCardCost = cards[rand].cost;
                tempCard.GetComponent<CardController>().thisCardType = cards[rand].type;
                tempCard.GetComponent<CardController>().thisCardAttack = cards[rand].attack;
                tempCard.GetComponent<CardController>().thisCardMagic = cards[rand].magic;
                tempCard.GetComponent<CardController>().thisCardHeal = cards[rand].heal;
                tempCard.GetComponent<CardController>().thisCardArt = cards[rand].art;
            }
        }
    }

    /// <summary>
    /// The played cards are cleared and the hand refilled before EndOfTurn switches state and
    /// triggers the enemy attack.
    /// </summary>
    public void EndTurnBtn()
    {
        if(fightState == FightState.PlayerTurn)
        {
            ResetPlayedCards();
            SpawnPlayerCards();
            EndOfTurn();
        }
        
    }

    /// <summary>
    /// Toggles between the two turn states and leaves any other state unchanged. From EnemyTurn it
    /// restores the player's 8 moves and zeroes both card costs.
    /// </summary>
    public void EndOfTurn()
    {
        if(fightState == FightState.PlayerTurn)
        {
            fightState = FightState.EnemyTurn;
            // Finds the enemy by the object name "Enemy" rather than through the serialized enemy
            // field.
            GameObject.Find("Enemy").GetComponent<Enemy>().Attack();
        }
        else if(fightState == FightState.EnemyTurn)
        {
            fightState = FightState.PlayerTurn;
            player.currentMoves = 8;
            card2cost = 0;
            card1cost = 0;
        }
        
    }

    public void ResetPlayedCards()
    {
        card1In = false;
        card2In = false;

        card1cost = 0;
        card2cost = 0;

        currentCardCost = 0;

        // Relies on scene objects named PlayedCard1 and PlayedCard2 that carry these slot
        // components.
        GameObject.Find("PlayedCard1").GetComponent<PlayedCardSlot1>().DestroyCards();
        GameObject.Find("PlayedCard2").GetComponent<PlayedCardSlot2>().DestroyCards();


    }

    /// <summary>
    /// Shows the win canvas with the upgrade window and the continue button, and hides restart.
    /// </summary>
    public void GameWin()
    {
        EndCanavs.SetActive(true);
        upgradeWindow.SetActive(true);
        winText.SetActive(true);
        continueBtn.SetActive(true);

        restartBtn.SetActive(false);
        

    }

    public void GameLose()
    {
        fightState = FightState.Lose;

        EndCanavs.SetActive(true);
        loseText.SetActive(true);
        restartBtn.SetActive(true);

    }

    /// <summary>
    /// Sets up the next fight. It clears the upgrade flag so those buttons re-enable, restores 8
    /// moves and hides the win UI. It then destroys the enemy's children before spawning a new one
    /// and refills the empty card slots.
    /// </summary>
    public void ContinueBtn()
    {
        upgradeWindow.GetComponent<Upgrades>().upgraded = false;
        player.currentMoves = 8;
        card2cost = 0;
        card1cost = 0;

        upgradeWindow.SetActive(false);
        winText.SetActive(false);
        continueBtn.SetActive(false);
        EndCanavs.SetActive(false);

        foreach(Transform child in enemy.transform)
        {
            Destroy(child.gameObject);
        }


        enemy.SpawnEnemy();
        SpawnPlayerCards();
    }

    public void RestartBtn()
    {
        // Loads build-settings scene index 0.
        SceneManager.LoadScene(0);
    }

    #region CardCheck

    /// <summary>
    /// Chooses the action with the largest stat total. Attack wins any tie it is part of, magic
    /// beats heal on a tie, and heal wins only when strictly greatest. Example: attack 4, magic 4
    /// and heal 2 give Attack with value 4.
    /// </summary>
    public void CardCheck()
    {
        if(attackTotal >= magicTotal && attackTotal >= healTotal)
        {
            actionType = "Attack";
            cardsValue = attackTotal;
            
        }
        else if(magicTotal > attackTotal && magicTotal >= healTotal)
        {
            actionType = "Magic";
            cardsValue = magicTotal;
            
        }
        else if(healTotal > attackTotal && healTotal > magicTotal)
        {
            actionType = "Heal";
            cardsValue = healTotal;
        }


        // Same type doubles the value, and fire with water halves it. Fire with earth, nature or
        // air, and water with earth, give 1.2. Water or earth with nature give 1.5, and other
        // pairs with air give 1.0. Unlisted type names leave the value unchanged. Example: fire
        // with 3 attack plus earth with 2 attack gives 5 * 1.2 = 6.
        if (cardCon1.thisCardType == cardCon2.thisCardType)
        {
            cardsValue *= 2f;
        }
        else
        {
            if((cardCon1.thisCardType == "fire" && cardCon2.thisCardType == "water") || (cardCon1.thisCardType == "water" && cardCon2.thisCardType == "fire"))
            {
                cardsValue *= 0.5f;
            }
            else if ((cardCon1.thisCardType == "fire" && cardCon2.thisCardType == "earth") || (cardCon1.thisCardType == "earth" && cardCon2.thisCardType == "fire"))
            {
                cardsValue *= 1.2f;
            }
            else if ((cardCon1.thisCardType == "fire" && cardCon2.thisCardType == "nature") || (cardCon1.thisCardType == "nature" && cardCon2.thisCardType == "fire"))
            {
                cardsValue *= 1.2f;
            }
            else if ((cardCon1.thisCardType == "fire" && cardCon2.thisCardType == "air") || (cardCon1.thisCardType == "air" && cardCon2.thisCardType == "fire"))
            {
                cardsValue *= 1.2f;
            }


            else if ((cardCon1.thisCardType == "water" && cardCon2.thisCardType == "earth") || (cardCon1.thisCardType == "earth" && cardCon2.thisCardType == "water"))
            {
                cardsValue *= 1.2f;
            }
            else if ((cardCon1.thisCardType == "water" && cardCon2.thisCardType == "nature") || (cardCon1.thisCardType == "nature" && cardCon2.thisCardType == "water"))
            {
                cardsValue *= 1.5f;
            }
            else if ((cardCon1.thisCardType == "water" && cardCon2.thisCardType == "air") || (cardCon1.thisCardType == "air" && cardCon2.thisCardType == "water"))
            {
                cardsValue *= 1.0f;
            }


            else if ((cardCon1.thisCardType == "water" && cardCon2.thisCardType == "air") || (cardCon1.thisCardType == "air" && cardCon2.thisCardType == "water"))
            {
                cardsValue *= 1.0f;
            }
            else if ((cardCon1.thisCardType == "earth" && cardCon2.thisCardType == "nature") || (cardCon1.thisCardType == "nature" && cardCon2.thisCardType == "earth"))
            {
                cardsValue *= 1.5f;
            }
            else if ((cardCon1.thisCardType == "earth" && cardCon2.thisCardType == "air") || (cardCon1.thisCardType == "air" && cardCon2.thisCardType == "earth"))
            {
                cardsValue *= 1.0f;
            }

            else if ((cardCon1.thisCardType == "nature" && cardCon2.thisCardType == "air") || (cardCon1.thisCardType == "air" && cardCon2.thisCardType == "nature"))
            {
                cardsValue *= 1.0f;
            }



        }








        Debug.Log("Cards Value: " + cardsValue.ToString());





        // Player multiplies cardsValue by its own stat, so this is a multiplier rather than the
        // final damage or heal.
        player.Action(cardsValue, actionType);


        // Subtracts the costs of both played cards plus currentCardCost, taken from this frame's
        // totalMoveCost.
        player.currentMoves = player.currentMoves - totalMoveCost;
        ResetPlayedCards();
    }
    #endregion


}

/// <summary>
/// Start is held only inside Start() while the first hand spawns.
/// </summary>
public enum FightState { Start, PlayerTurn, EnemyTurn, Win, Lose };
