/*
 * Second played-card slot, working the same way as the first but writing to Fight_Controller's
 * card-2 fields. A drop during the player's turn is accepted only if the total move cost fits
 * within the player's moves. Update clears the card-2 fields whenever the slot holds at most one
 * child, and DestroyCards removes the placed card.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class PlayedCardSlot2 : MonoBehaviour, IDropHandler 
{ 

    private Fight_Controller FC;
    private Player player;

    public bool hasCard = false;

    public GameObject card;

    private void Start()
    {
        FC = GameObject.Find("Fight_Controller").GetComponent<Fight_Controller>();
        player = GameObject.Find("Player").GetComponent<Player>();
    }

    //Sets up variables so fight controller can apply card effects during attacks
    public void OnDrop(PointerEventData eventData)
    {
        if(FC.fightState == FightState.PlayerTurn)
        {
            eventData.pointerDrag.GetComponent<DragDrop>().isOverSlot = true;

            if (eventData.pointerDrag != null) 
            {
                // When the check fails, isOverSlot is set back to false, so DragDrop's OnEndDrag
                // snaps the card back to where it was picked up.
                if(FC.totalMoveCost <= player.currentMoves)
                {
                    eventData.pointerDrag.transform.SetParent(GetComponent<Transform>());
                    eventData.pointerDrag.transform.localPosition = new Vector3(0, 0, 0);
                    hasCard = true;
                    FC.playedCard2Type = eventData.pointerDrag.GetComponent<CardController>().thisCardType;
                    FC.card2cost = eventData.pointerDrag.GetComponent<CardController>().thisCardCost;
                    FC.currentCardCost = 0;
                    FC.cardCon2 = eventData.pointerDrag.GetComponent<CardController>();
                    // Marks card 2 as placed. Update resets this flag once the slot no longer has
                    // more than one child.
                    FC.card2In = true;
                }
                else
                {
                    eventData.pointerDrag.GetComponent<DragDrop>().isOverSlot = false;
                }
            }
        }
    }
    
    //resets variables when empty to avoid NRE
    public void Update()
    {
        // Runs every frame. If the card has been taken out, type, cost, controller and the placed
        // flag are cleared together, so the controller sees no card 2.
        if (transform.childCount <= 1)
        {
            FC.playedCard2Type = "";
            FC.card2cost = 0;
            FC.cardCon2 = null;
            FC.card2In = false;
        }
    }

    //method to destroy played cards at the start of lookout phase each turn
    public void DestroyCards()
    {

        // Unity names instantiated prefabs with a "(Clone)" suffix, so the card is found by that
        // name. If it is missing, whatever is already in card is destroyed.
        if(transform.Find("CardPrefab(Clone)") != null)
        {
            card = transform.Find("CardPrefab(Clone)").gameObject;
        }
        Destroy(card);
        hasCard = false;
        // Clearing the field stops the next call from destroying an old reference again.
        card = null;
    }
}
