using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragDrop : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IDropHandler, IPointerDownHandler
{
    private Fight_Controller FC;

    [SerializeField]
    private Canvas canvas;
    
    [SerializeField]
    private CanvasGroup canvasGroup;

    public bool isOverSlot = false;

    [SerializeField]
    private Vector3 lastPos;

    [SerializeField]
    private RectTransform rectTrans;

    private void Start()
    {
        FC = GameObject.Find("Fight_Controller").GetComponent<Fight_Controller>();
    }

    //Needed for beginning of game purposes, ensures cards are attributed to dragdrop script and have the readied reference to canvas when being dragged
    private void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
        canvas = GameObject.Find("UI_Canvas").GetComponent<Canvas>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    //Handles beginning of card dragging
    public void OnBeginDrag(PointerEventData eventData)
    {
        if(FC.fightState == FightState.PlayerTurn)
        {
            // Cleared so that only a slot's OnDrop, which the event system runs before OnEndDrag,
            // can mark the drop as landed.
            isOverSlot = false;
            //This allows us to interact with the cards in the hand and play area when dragging a card over them
            canvasGroup.blocksRaycasts = false;
        }
    }

    //This is what allows the card to be dragged dynamically on screen as we need
    public void OnDrag(PointerEventData eventData)
    {
        if(FC.fightState == FightState.PlayerTurn)
        {
            // Pointer delta is in screen pixels; dividing by scaleFactor keeps the card under the
            // pointer, e.g. 10 px at scale 2 moves 5 canvas units.
            rectTrans.anchoredPosition += eventData.delta / canvas.scaleFactor;
        }
    }

    //Method purely exists for interface purposes, does nothing
    public void OnDrop(PointerEventData eventData)
    {

    }

    //Method used to handle sotp of card dragging
    public void OnEndDrag(PointerEventData eventData)
    {
        //Lets the player interact with hand again and cards in play
        if(FC.fightState == FightState.PlayerTurn)
        {
            canvasGroup.blocksRaycasts = true;

            //Snaps the card back to starting position if it leaves the player area
            if(isOverSlot == false)
            {
                transform.localPosition = lastPos;
            }
        }
    }

    //Sets variables for fight controller to be used elsewhere
    public void OnPointerDown(PointerEventData eventData)
    {
        if(FC.fightState == FightState.PlayerTurn)
        {
            // Recorded on press so the snap-back in OnEndDrag returns to where this drag started.
            lastPos = transform.localPosition;
            // Cost is held here until a slot accepts the card and sets it back to 0.
            FC.currentCardCost = gameObject.GetComponent<CardController>().thisCardCost;
        }
    }
}
