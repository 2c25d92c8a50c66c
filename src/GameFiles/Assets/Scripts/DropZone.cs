using System.Diagnostics.Tracing;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A hand or Tabletop area that cards can be dropped on. It steers the placeholder and plays the
/// card when it lands on Tabletop.
/// </summary>
public class DropZone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler//subscribes to drop handler function
{
    //is the area that will be the drop zone into the player's hand or onto the turnstack
    public bool isDropZone;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }

        if (eventData.pointerDrag.GetComponent<Draggable>().isDraggable)
        {
            Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
            if (d != null)
            {
                //Check what the child the player will drag into the turnstack, and let teh draggable class understand
                d.placeholderParent = transform;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }

        if (eventData.pointerDrag.GetComponent<Draggable>().isDraggable)
        {
            Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
            if (d != null && d.placeholderParent == transform)
            {
                // Leaving the zone sends the placeholder back to the card's return parent.
                d.placeholderParent = d.parentToReturnTo;
            }
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag.GetComponent<Draggable>().isDraggable)
        {
            Debug.Log(eventData.pointerDrag.name + " was dropped on " + gameObject.name);

            if (isDropZone)
            {
                Draggable d = eventData.pointerDrag.GetComponent<Draggable>();//grab the dragged objetct's draggable script
                if (d != null)
                {
                    // OnDrop runs before the card's OnEndDrag, so setting this here makes
                    // OnEndDrag reparent the card into this zone.
                    d.parentToReturnTo = this.transform;//cause its not true, set 
                }
            }

            if (eventData.pointerDrag.GetComponent<Draggable>().parentToReturnTo == GameObject.Find("Tabletop").transform)
            {
                // A card already played this turn means the one being dropped is the second.
                if (GameObject.Find("GameManager").GetComponent<GameManager>().playedCard)
                {
                    GameObject.Find("GameManager").GetComponent<GameManager>().playedSecondCard = true;
                }
                //when card reaches the turnstack/tabletop, run cardaction scripts and EffectsScript
                if (GameObject.Find("GameManager").GetComponent<GameManager>().player1HavingExtraTurn)//if player 1 is going again/last turn
                {
                    //cant play anymore cards
                    GameObject playerHand = GameObject.Find("Hand");
                    foreach (Transform handCards in playerHand.transform)
                    {
                        if (handCards != null)
                        {
                            // Skips the drag placeholder, which has no Draggable.
                            if (handCards.gameObject != GameObject.Find("New Game Object"))
                            {
                                handCards.gameObject.GetComponent<Draggable>().isDraggable = false;
                            }
                        }
                    }
                }

                // Runs while the card is still detached from Tabletop, before OnEndDrag reparents
                // it.
                eventData.pointerDrag.GetComponent<CardActivate>().ActivateNow();

                // On an extra turn play moves on at once. Otherwise the effects get 3s before the
                // next player.
                if (GameObject.Find("GameManager").GetComponent<GameManager>().player1ExtraTurn)
                {
                    NextPlayer();

                }
                else
                {
                    // Invoked by name, so renaming NextPlayer breaks this silently.
                    Invoke("NextPlayer", 3f);

                    //When a player drags a card, it will disable until their next turn
                    GameObject.Find("GameManager").GetComponent<GameManager>().DisablePlayer();
                }

                GameObject.Find("GameManager").GetComponent<GameManager>().IsPlayer2Alive();
                GameObject.Find("GameManager").GetComponent<GameManager>().IsPlayer3Alive();
                GameObject.Find("GameManager").GetComponent<GameManager>().IsPlayer4Alive();
            }
        }
    }
    
    //Turns off players 1's ability to play cards and focus on AI players
    public void NextPlayer()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().NextPlayer();
    }
}
