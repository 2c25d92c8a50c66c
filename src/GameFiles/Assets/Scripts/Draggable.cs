/*
 * Lets player 1 drag hand cards between drop zones on a UI canvas. OnBeginDrag leaves a same-sized
 * placeholder in the card's slot and lifts the card out of the layout. OnDrag moves the card with
 * the pointer and keeps the placeholder at the matching position in placeholderParent, which
 * DropZone updates as the pointer enters and leaves zones. OnEndDrag puts the card where the
 * placeholder was, under parentToReturnTo, and then destroys the placeholder. Update turns
 * dragging off once the card is on "Tabletop" or when it is not player 1's turn.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    public bool isDraggable, isDragging;
    public Transform parentToReturnTo, placeholderParent;
    public bool isTabletop;
    public bool mouseOver = false;
    private GameObject placeholder;

    private void Update()
    {
        //if card reaches the player hand, then they can drag it again
        //the card will return to the last parent it was in contact with
        if (transform.parent == GameObject.Find("Hand").transform)
        {
            // While the card sits in "Hand", the hand is its return target, so a drop outside any
            // zone sends it back there.
            parentToReturnTo = transform.parent;
        }
        if(GameObject.Find("GameManager").GetComponent<GameManager>().turnPlayer != 1)
        {
            mouseOver = false;
        }
        if (transform.parent == GameObject.Find("Tabletop").transform || GameObject.Find("GameManager").GetComponent<GameManager>().turnPlayer != 1)
        {
            // With isDraggable false, all three drag handlers do nothing; disabling the component
            // also stops this Update.
            isDraggable = false;
            GetComponent<Draggable>().enabled = false;
        }

        if(placeholderParent == GameObject.Find("Tabletop").transform)
        {
            isTabletop = true;
        }
        else
        {
            isTabletop = false;
        }
        
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if(isDraggable)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().currentCard = gameObject;

            Debug.Log("OnBeginDrag");

            // Zero flexible size keeps the layout group from stretching or collapsing the gap the
            // card leaves.
            placeholder = new GameObject();//card is dragged. makes a new gameobject in the place
            placeholder.transform.SetParent(transform.parent);
            LayoutElement ple = placeholder.AddComponent<LayoutElement>();
            ple.preferredWidth = GetComponent<LayoutElement>().preferredWidth;
            ple.preferredHeight = GetComponent<LayoutElement>().preferredHeight;
            ple.flexibleWidth = 0;
            ple.flexibleHeight = 0;
            placeholder.transform.SetSiblingIndex(transform.GetSiblingIndex());
            parentToReturnTo = transform.parent;
            placeholderParent = parentToReturnTo;

            // Moving to the grandparent takes the card out of the layout, and blocking no raycasts
            // lets the zone under the pointer receive enter, exit and drop events.
            transform.SetParent(transform.parent.parent);
            GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(isDraggable)
        {
            isDragging = true;
            transform.position = eventData.position;

            if (placeholder.transform.parent != placeholderParent)
            {
                placeholder.transform.SetParent(placeholderParent);
            }

            // For example, with children [A x100, placeholder x150, B x300] and the card at x250,
            // B is the first child to its right (i=2). The placeholder's index 1 is below that, so
            // the index drops to 1 and the placeholder stays before B.
            int newSiblingIndex = placeholderParent.childCount;
            for (int i = 0; i < placeholderParent.childCount; i++)
            {
                if (transform.position.x < placeholderParent.GetChild(i).position.x)
                {
                    if (!isTabletop)
                    {
                        newSiblingIndex = i;
                    }
                    else if (isTabletop)//if the tabletop is there, z card wont be in teh middle, it wil lalways be at end
                    {
                        // On the tabletop a played card always goes at the end, never between
                        // cards.
                        newSiblingIndex = GameObject.Find("Tabletop").transform.childCount;
                    }
                    if (placeholder.transform.GetSiblingIndex() < newSiblingIndex)
                    {
                        newSiblingIndex--;
                    }

                    break;
                }
            }

            placeholder.transform.SetSiblingIndex(newSiblingIndex);

        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(isDraggable)
        {
            isDragging = false;

            Debug.Log("OnEndDrag");

            // parentToReturnTo is either the hand or the zone that DropZone.OnDrop recorded before
            // this runs.
            transform.SetParent(parentToReturnTo);
            transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            GameObject.Find("GameManager").GetComponent<GameManager>().currentCard = null;

            Destroy(placeholder);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("OnPointerEnter");
        mouseOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("OnPointerExit");
        mouseOver = false;
    }
}
