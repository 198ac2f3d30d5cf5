/*
 * Drop target that takes the dragged card as its child, centres it, and sets the fight
 * controller's current card cost to zero. It also flags the card as over a slot, so DragDrop does
 * not snap it back.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CardSlot : MonoBehaviour, IDropHandler {
    private Fight_Controller FC;
 
    private void Start()
    {
        FC = GameObject.Find("Fight_Controller").GetComponent<Fight_Controller>();
    }

    public void OnDrop(PointerEventData eventData){

        eventData.pointerDrag.GetComponent<DragDrop>().isOverSlot = true;

        if (eventData.pointerDrag != null) {
            eventData.pointerDrag.transform.SetParent(GetComponent<Transform>());
            eventData.pointerDrag.transform.localPosition = new Vector3(0, 0, 0);
            FC.currentCardCost = 0;
        }
    }
}
