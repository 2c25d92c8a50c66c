using UnityEngine;
using UnityEngine.UI;

public class GameplayEffects : MonoBehaviour {

	public float scaleSize = 1.1f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		CardZoom();
		CardHighlight();
	}

    // Enlarges card if it is in players hand and mouseovers
	public void CardZoom()
    {
		
        // Only cards parented to player 1's hand grow; scaleSize 1.1 makes them 10% larger. The
        // card must have a parent.
        if(GetComponent<Draggable>().mouseOver && transform.parent.gameObject == GameObject.Find("Hand"))
		{
			transform.localScale = new Vector3 (scaleSize, scaleSize, 0);
		}
		else
		{
			transform.localScale = new Vector3 (1, 1, 0);
		}
    }

	// If card is in a hand, show its highlight on that hand's turn 
	public void CardHighlight()
	{
		// Child 0 of the card is its highlight; it shows only when the card's hand belongs to the
		// seat whose turn it is.
		if (GameObject.Find("GameManager").GetComponent<GameManager>().turnPlayer == 1 && transform.parent.gameObject == GameObject.Find("Hand")) {
			transform.GetChild(0).gameObject.SetActive(true);
		}
		else if (GameObject.Find("GameManager").GetComponent<GameManager>().turnPlayer == 2 && transform.parent.gameObject == GameObject.Find("Player 2 Hand")) {
			transform.GetChild(0).gameObject.SetActive(true);
		}
		else if (GameObject.Find("GameManager").GetComponent<GameManager>().turnPlayer == 3 && transform.parent.gameObject == GameObject.Find("Player 3 Hand")) {
			transform.GetChild(0).gameObject.SetActive(true);
		}
		else if (GameObject.Find("GameManager").GetComponent<GameManager>().turnPlayer == 4 && transform.parent.gameObject == GameObject.Find("Player 4 Hand")) {
			transform.GetChild(0).gameObject.SetActive(true);
		}
		else{
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
