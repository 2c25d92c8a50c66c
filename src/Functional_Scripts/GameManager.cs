using UnityEngine;


/// <summary>
/// Runs turn order, end-of-game flags and the AI turns. Seat 1 is the human hand "Hand"; seats 2 to
/// 4 are the AI hands.
/// </summary>
public class GameManager : MonoBehaviour {

	// Keeps track of whose turn it is 
	public int turnPlayer = 1;

	// Keeps track of whether or not the player can still take actions 
	public bool player1 = true;
	public bool player2 = true;
	public bool player3 = true;
	public bool player4 = true;

	public bool player1ExtraTurn;
	public bool player2ExtraTurn;
	public bool player3ExtraTurn;
	public bool player4ExtraTurn;

	// Flags to check that player 1 has played a card on their turn 
	public bool player1HavingExtraTurn;
	public bool playedCard;
    public bool playedSecondCard;

    // Timer to create turns for AI 
    public float timer;
	public float timer1;
	public float speed;
	public float timerRate = 3f;
	public float timerRate1 = 3f;

	// Flags to check whether or not there is a current card on the playing table 
	public bool emptyHand = true;

	// Reference to the cards in play and back 
	public GameObject currentCard;
	public GameObject nextCard;
	public GameObject cardBack;
	public GameObject cardBack2;

	//Reference to sound 
	public GameObject drawSound;

	// Determine win, lose, or draw 
	public GameObject win;
	public GameObject lose;
	public GameObject draw;
	public GameObject menu;

	public bool winner;
	public bool loser;
	public bool tie;

    public bool[] mostCards = new bool[4];

    // Effect Card references 
    public GameObject blackHoleEffect;

	void Start() 
	{
		// instantiate 5 beggining cards 
		GetComponent<Deck>().NextCard();
		nextCard = GetComponent<Deck>().nextCard;

        timer1 = Time.time + timerRate1;

		for (int i = 1; i <= 5; i++)
		{
			GetComponent<Deck>().NextCard();
			nextCard = GetComponent<Deck>().nextCard;
			EffectsScript.Draw(nextCard);

			if (Time.time > timer1) { EffectsScript.Draw(nextCard); timer1 = Time.time + timerRate1; }

		}
	}
	// Update is called once per frame
	void Update()
	{
		// Check to see if players have decks 
		IsPlayer1Alive();
		IsPlayer2Alive();
		IsPlayer3Alive();
		IsPlayer4Alive();

		
		// Check to see if game has ended 
		EndGame();
		Winner();
        Draw();
        OpenMenu();

        LargestHand();

        // After a second card on an extra turn, the hand stays enabled but locked.
        if (turnPlayer == 1 && playedSecondCard)
        {
            GameObject hand = GameObject.Find("Hand");

            foreach (Transform childTransform in hand.transform)
            {
                //the 1st time Update() is called, the "New Game Object child will be deleted, which is when this null check comes into play
                if (childTransform != null && childTransform.gameObject != GameObject.Find("New Game Object"))
                {
                    childTransform.gameObject.GetComponent<Draggable>().enabled = true;
                    childTransform.gameObject.GetComponent<Draggable>().isDraggable = false;
                }
            }
        }

        if (turnPlayer != 1)
        {
            playedSecondCard = false;
        }

        // A card held in currentCard counts as not empty even if the hand has no children.
        if (currentCard != null)
		{
			emptyHand = false;
		}
		else if (GameObject.Find("Hand").transform.childCount == 0)
		{
			emptyHand = true;
		}
		else
		{
			emptyHand = false;
		}

		// This is the card the AI seats play on their turn.
		nextCard = GetComponent<Deck>().nextRandCard;

		// Check to see if player has made a move 
		if (turnPlayer == 1 && playedCard == false)
		{
			
			GameObject hand = GameObject.Find("Hand");

			foreach (Transform childTransform in hand.transform)
			{
				//the 1st time Update() is called, the "New Game Object child will be deleted, which is when this null check comes into play
				if (childTransform != null && childTransform.gameObject != GameObject.Find("New Game Object"))
				{
					childTransform.gameObject.GetComponent<Draggable>().enabled = true;
					childTransform.gameObject.GetComponent<Draggable>().isDraggable = true;
				}
			}
			// Player is out of cards on their own turn: pass it on, so Loser/Draw can end the game
			if (player1 == false && emptyHand == true)
			{
				NextPlayer();
			}
		}
		// Player is out of cards on an extra turn and drew none in 3 s: pass it on
		if (turnPlayer == 1 && player1HavingExtraTurn && playedSecondCard == false && player1 == false && emptyHand == true && Time.time > timer)
		{
			NextPlayer();
		}
		if (turnPlayer != 1){
			player1HavingExtraTurn = false;
		}

		EnemyPlayerTurn();

	}
	
	/// <summary>
	/// Player 1 can come back into play if cards reach the hand again.
	/// </summary>
	public void IsPlayer1Alive()
	{
		GameObject player1Hand = GameObject.Find("Hand");

		if(player1Hand.transform.childCount == 0)
		{
			player1 = false;
		}
		else
		{
			player1 = true;
		}
		
	}
	/// <summary>
	/// Only ever clears the flag: an AI seat whose hand empties stays out even if it later gets
	/// cards.
	/// </summary>
	public void IsPlayer2Alive()
	{
		GameObject player2Hand = GameObject.Find("Player 2 Hand");
		if(player2Hand.transform.childCount == 0)
		{
			player2 = false;
		}
	}
	public void IsPlayer3Alive()
	{
		GameObject player3Hand = GameObject.Find("Player 3 Hand");
		if(player3Hand.transform.childCount == 0)
		{
			player3 = false;
		}
	}
	public void IsPlayer4Alive()
	{
		GameObject player4Hand = GameObject.Find("Player 4 Hand");
		if(player4Hand.transform.childCount == 0)
		{
			player4 = false;
		}
	}

	// Manages the different players turns
	public void NextPlayer()
	{
		// A pending extra turn keeps turnPlayer and restarts the timer, so that seat acts again
		// after timerRate (3 s by default). For player 1, playedCard keeps Update's unlock off and
		// player1HavingExtraTurn keeps drawn cards draggable.
		if (turnPlayer == 1 && player1ExtraTurn){

			GameObject hand = GameObject.Find("Hand");

			foreach (Transform childTransform in hand.transform)
			{
				//the 1st time Update() is called, the "New Game Object child will be deleted, which is when this null check comes into play
				if (childTransform != null && childTransform.gameObject != GameObject.Find("New Game Object"))
				{
					childTransform.gameObject.GetComponent<Draggable>().enabled = true;
				}
			}


			timer = Time.time + timerRate;
			player1HavingExtraTurn = true; 
			player1ExtraTurn = false;
			playedCard = true;
		}
        else if (turnPlayer == 2 && player2ExtraTurn)
        {
            timer = Time.time + timerRate;
            player2ExtraTurn = false;
			
        }
        else if (turnPlayer == 3 && player3ExtraTurn)
        {
            timer = Time.time + timerRate;
            player3ExtraTurn = false;
			
        }
        else if (turnPlayer == 4 && player4ExtraTurn)
        {
            timer = Time.time + timerRate;
            player4ExtraTurn = false;
			
        }
        else if (turnPlayer < 4)
		{
			timer = Time.time + timerRate;
			turnPlayer = turnPlayer + 1;
			
			Winner();
			Loser();
			Draw();
		}
		else if (turnPlayer == 4 && emptyHand == false)
		{
			Winner();
			Loser();
			Draw();
			
			turnPlayer = 1;
			playedCard = false;

		}
        else if (turnPlayer == 4 && player2 == true)
		{
			turnPlayer = 2;
		}
        else if (turnPlayer == 4 && player3 == true)
        {
            turnPlayer = 3;
        }
        else if (turnPlayer == 4 && player4 == true)
		{
			// Only seat 4 remains and player 1 is out, which is shown as a loss.
			turnPlayer = 4;
			lose.SetActive(true);
		}
		else if (win.activeSelf == false && lose.activeSelf == false) { // a game already won or lost is no draw
			draw.SetActive(true);
		}

		Winner();
		Loser();
		Draw();
	}
	//-----------------------------------------ENEMY FUNCTIONS-----------------------------------------//


	// Manages the AI players 
	public void EnemyPlayerTurn()
	{
        // Each AI acts once timer runs out, then passes on. A seat already out passes at once, so
        // several seats can be skipped in one frame.
        if (player2 == true)
		{
			if (turnPlayer == 2)
			{
				if (Time.time > timer)
				{
					GetComponent<EffectsScript>().EnemyActivateCards(turnPlayer, nextCard, cardBack, true);
					timer = Time.time + timerRate;
					NextPlayer();
				}
			}
		}
        else if (player2 == false)
		{
			if (turnPlayer == 2){
				NextPlayer();
			}
		}


		if (player3 == true)
		{
			if (turnPlayer == 3)
			{
				if (Time.time > timer)
				{
					GetComponent<EffectsScript>().EnemyActivateCards(turnPlayer, nextCard, cardBack, true);
					timer = Time.time + timerRate;
					NextPlayer();
				}
			}
		}
        else if (player3 == false)
		{
			if (turnPlayer == 3){
				NextPlayer();
			}
		}


		if (player4 == true)
		{
			if (turnPlayer == 4)
			{
				if (Time.time > timer)
				{
					GetComponent<EffectsScript>().EnemyActivateCards(turnPlayer, nextCard, cardBack, true);
					timer = Time.time + timerRate;
					NextPlayer();
				}
			}
		}
        else if (player4 == false)
		{
			if (turnPlayer == 4){
				NextPlayer();
			}
		}


    }

    /// <summary>
    /// Marks every hand holding the most cards. Counts 3, 5, 5, 2 give false, true, true, false;
    /// all equal marks all four.
    /// </summary>
    public void LargestHand()
	{
		float p1 = GameObject.Find("Hand").transform.childCount;
		float p2 = GameObject.Find("Player 2 Hand").transform.childCount;
		float p3 = GameObject.Find("Player 3 Hand").transform.childCount;
		float p4 = GameObject.Find("Player 4 Hand").transform.childCount;

		if (p1 >= p2 && p1 >= p3 && p1 >= p4)
		{
			mostCards[0] = true;
		}else {	
			mostCards[0] = false;
		}
		if (p2 >= p1 && p2 >= p3 && p2 >= p4)
		{
			mostCards[1] = true;
		}else {
			mostCards[1] = false;
		}
		if (p3 >= p1 && p3 >= p2 && p3 >= p4)
		{
			mostCards[2] = true;
		}else {
			mostCards[2] = false;
		}
		if (p4 >= p1 && p4 >= p2 && p4 >= p3)
		{
			mostCards[3] = true;
		}else {
			mostCards[3] = false;
		}
	}
	
	//----------------------------------------ACTION ZONE--------------------------------------------//

	
	public void Winner()
	{
		// Win only when player 1 is the last seat with cards.
		if (player1 == true && player2 != true && player3 != true && player4 != true)
			{
				winner = true;
			}
			else 
			{
				winner = false;
			}
	}

	public void Loser()
	{
		// Lose when player 1 has no cards and nothing in play while an AI seat is still in.
		if (player1 == false && emptyHand == true)
		{
			
			if (player2 == true || player3 == true || player4 == true){
				loser = true;
			}
			else{
				loser = false;
			}
		}
		else
		{
			loser = false;
		}
	}

    public void Draw()
    {
        // Draw when every seat is out.
        if (player1 == false && emptyHand == true && player2 != true && player3 != true && player4 != true)
        {
            tie = true;
        }
        else
        {
            tie = false;
        }
    }

	public void EndGame()
	{
		if (winner == true) 
			{
				win.SetActive(true);
			} else if (loser == true)
			{
				lose.SetActive(true);
			} else if (tie == true && win.activeSelf == false && lose.activeSelf == false) // a game already won or lost is no draw
			{
				draw.SetActive(true);
			}
	}
	
	public void DisablePlayer()
	{
            // Unless an extra turn is pending, marks the card as played and locks every card in
            // the hand.
            if (player1ExtraTurn == false)
            {
                GameObject hand = GameObject.Find("Hand");
                playedCard = true;
                foreach (Transform childTransform in hand.transform)
                {
                    if (childTransform != null)
                    {
                        childTransform.gameObject.GetComponent<Draggable>().enabled = true;
                        childTransform.gameObject.GetComponent<Draggable>().isDraggable = false;
                    }
                }
            }

    }

	public void OpenMenu()
	{
		// GetKey is true every frame the key is held; repeating SetActive(true) has no further
		// effect.
		if (Input.GetKey(KeyCode.Escape)){
			menu.SetActive(true);
		}

	}

	public void CloseMenu()
	{
		menu.SetActive(false);
	}

	public void CardDrawAnimation()
	{

	}

}
