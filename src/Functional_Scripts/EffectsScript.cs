/*
 * Carries out card effects in a four-seat card game by creating, moving and destroying card
 * GameObjects under the scene objects "Hand", "Player 2 Hand" to "Player 4 Hand" and "Tabletop".
 * Each method finds "GameManager" by name on every call and reads or sets its GameManager and Deck
 * components, so those objects and names must exist in the scene. For AI seats, EnemyActivateCards
 * places the played card on the tabletop and passes it to EnemyCardEffects. That may call Discard,
 * EnemyDraw, ExtraTurn or EnemyTransform, and EnemyTransform leads back into EnemyActivateCards.
 * Draw and Transform handle player 1's side.
 */
using UnityEngine;


public class EffectsScript : MonoBehaviour {

	/// <summary>
	/// Puts an instance of nextCard into player 1's "Hand", then advances the deck and sets
	/// Deck.drew.
	/// </summary>
	public static void Draw(GameObject nextCard)
	{

		GameObject.Find("GameManager").GetComponent<GameManager>().CardDrawAnimation();

		GameObject cardInstance = Instantiate(nextCard);
		Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);

		cardInstance.transform.SetParent(GameObject.Find("Hand").transform);

		// On an ordinary turn the drawn card stays locked; it can be dragged only when player 1 is
		// in an extra turn.
		if (!GameObject.Find("GameManager").GetComponent<GameManager>().player1HavingExtraTurn){
			cardInstance.GetComponent<Draggable>().isDraggable = false;
		}
		GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
		Deck.drew = true;
	}

	/// <summary>
	/// Each true seat flag discards from that hand. For player 1, playerCard1 and playerCard2 are
	/// child indices, used only when both are not -1 and number is 2; otherwise one random child is
	/// removed. Random.Range with ints excludes the upper bound, so 5 cards give an index from 0 to
	/// 4.
	/// </summary>
	public static void Discard(int number, int playerCard1, int playerCard2, bool player, bool player2, bool player3, bool player4)
	{
		// Get number of cards in players hand
		if (player)
		{
		GameObject player1Hand = GameObject.Find("Hand");
			int count = player1Hand.transform.childCount;

			int rand = UnityEngine.Random.Range(0, count);
            Debug.Log("2" + playerCard1);
            Debug.Log("2" + playerCard2);
            if (playerCard1 != -1 && playerCard2 != -1 && number == 2)
            {

                // Both indices are read before anything goes, because Destroy takes effect at the
                // end of the frame and the children do not shift within this call.
                Destroy(player1Hand.transform.GetChild(playerCard1).gameObject);
                Destroy(player1Hand.transform.GetChild(playerCard2).gameObject);
            }
            else
            {
                Destroy(player1Hand.transform.GetChild(rand).gameObject);
            }
        }

		if (player2)
		{
			GameObject player2Hand = GameObject.Find("Player 2 Hand");

			// childCount does not drop until the frame ends, so both checks see the original
			// count. With 3 cards and number 2, children 1 and 0 are removed. With 1 card, only
			// child 0 is removed.
			if (player2Hand.transform.childCount > 1 && number == 2){
				Destroy(player2Hand.transform.GetChild(1).gameObject);
			}

			if (player2Hand.transform.childCount > 0){
				Destroy(player2Hand.transform.GetChild(0).gameObject);
			}
		}

		if (player3)
		{
			GameObject player3Hand = GameObject.Find("Player 3 Hand");
			
			if (player3Hand.transform.childCount > 1 && number == 2){
				Destroy(player3Hand.transform.GetChild(1).gameObject);
			}

			if (player3Hand.transform.childCount > 0){
				Destroy(player3Hand.transform.GetChild(0).gameObject);
			}
		}

		if (player4)
		{
			GameObject player4Hand = GameObject.Find("Player 4 Hand");
			
			if (player4Hand.transform.childCount > 1 && number == 2){
				Destroy(player4Hand.transform.GetChild(1).gameObject);
			}

			if (player4Hand.transform.childCount > 0){
				Destroy(player4Hand.transform.GetChild(0).gameObject);
			}
		}
	}

	/// <summary>
	/// Plays a copy of target on the tabletop, advances the deck, and runs the copy's own
	/// ActivateNow.
	/// </summary>
	public static void Transform(GameObject self, GameObject target)
	{
        // A copy of a Cloning card would clone again, from behind the card being played
        if (target.GetComponent<CardActivate>().cloning)
        {
            return;
        }

        // Creates card instance of target 
        GameObject cardInstance = Instantiate(target);

        // Sets card as child object of table 
        cardInstance.transform.SetParent(GameObject.Find("Tabletop").transform);
        GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
        cardInstance.GetComponent<CardActivate>().ActivateNow();
    }

	/// <summary>
	/// Sets the extra-turn flag of the next seat in order: 1 gives seat 2, 2 gives 3, 3 gives 4,
	/// and 4 gives seat 1. Any other value changes nothing.
	/// </summary>
	public static void ExtraTurn(float player)
	{
        if (player == 1)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().player2ExtraTurn = true;
        }
        else if (player == 2)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().player3ExtraTurn = true;
        }
        else if (player == 3)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().player4ExtraTurn = true;
        }
        else if (player == 4)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().player1ExtraTurn = true;
        }
    }

	/// <summary>
	/// Plays one card for AI seat 2, 3 or 4; any other seat only plays the draw sound. When
	/// notClone is true, the front card back leaves that hand to stand for the played card.
	/// </summary>
	public void EnemyActivateCards(int turnPlayer, GameObject nextCard, GameObject cardBack, bool notClone)
	{
		Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);

		if (turnPlayer == 2)
		{
			GameObject player2Hand = GameObject.Find("Player 2 Hand");

			if (notClone){
				Destroy(player2Hand.transform.GetChild(0).gameObject);
			}
			
			// An Uncertainty Principle card is swapped for the deck's current nextCard. The deck
			// advances once for the swap and once more after placement.
			if (nextCard == GameObject.Find("GameManager").GetComponent<Deck>().uncertaintyPrinciple)
			{
				nextCard = GameObject.Find("GameManager").GetComponent<Deck>().nextCard;
				GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
			}

			// Creates card instance of next card
			GameObject cardInstance = Instantiate(nextCard);
		
			// Sets next card as child object of table 
			cardInstance.transform.SetParent(GameObject.Find("Tabletop").transform);
			GameObject.Find("GameManager").GetComponent<Deck>().NextCard();

			// Effects are judged from the nextCard passed in, not from the new cardInstance.
			EnemyCardEffects(turnPlayer, nextCard, cardInstance, cardBack);
		}
		else if (turnPlayer == 3)
		{
			GameObject player3Hand = GameObject.Find("Player 3 Hand");
			
			if (notClone){
				Destroy(player3Hand.transform.GetChild(0).gameObject);
			}

			if (nextCard == GameObject.Find("GameManager").GetComponent<Deck>().uncertaintyPrinciple)
			{
				nextCard = GameObject.Find("GameManager").GetComponent<Deck>().nextCard;
				GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
			}

			GameObject cardInstance = Instantiate(nextCard);
			cardInstance.transform.SetParent(GameObject.Find("Tabletop").transform);
			GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
			EnemyCardEffects(turnPlayer, nextCard, cardInstance, cardBack);
		}
		else if (turnPlayer == 4)
		{
			GameObject player4Hand = GameObject.Find("Player 4 Hand");
			
			if (notClone){
				Destroy(player4Hand.transform.GetChild(0).gameObject);
			}

			if (nextCard == GameObject.Find("GameManager").GetComponent<Deck>().uncertaintyPrinciple)
			{
				nextCard = GameObject.Find("GameManager").GetComponent<Deck>().nextCard;
				GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
			}
            GameObject cardInstance = Instantiate(nextCard);
			cardInstance.transform.SetParent(GameObject.Find("Tabletop").transform);
			GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
			EnemyCardEffects(turnPlayer, nextCard, cardInstance, cardBack);
		}
	}

    /// <summary>
    /// Applies only the first effect whose flag is true, in this order: blackHole, casimirEffect
    /// (does nothing), teleportation, PLACEHOLDER, cloning, entanglement, radioactiveDecay. A card
    /// with none of these flags logs FAILURE.
    /// </summary>
    public void EnemyCardEffects(int turnPlayer, GameObject nextCard, GameObject Card, GameObject cardBack)
	{
		// Activate effects of card 
		if (nextCard.GetComponent<CardActivate>().blackHole)
		{
			GameObject.Find("GameManager").GetComponent<GameManager>().blackHoleEffect.SetActive(true);
			nextCard.GetComponent<CardActivate>().PanicButton();

			GameObject GM = GameObject.Find("GameManager");

			bool players1 = GM.GetComponent<GameManager>().player1;
			bool players2 = GM.GetComponent<GameManager>().player2;
			bool players3 = GM.GetComponent<GameManager>().player3;
			bool players4 = GM.GetComponent<GameManager>().player4;
			
			// The seat that played the card is passed as false, so it keeps its cards. For
			// example, turnPlayer 3 makes player 1 lose one random card, and seats 2 and 4 each
			// lose child 0, if they are still active.
			if (turnPlayer == 2){
				Discard(1, -1, -1, players1, false, players3, players4);
			}else if (turnPlayer == 3){
				Discard(1, -1, -1, players1, players2, false, players4);
			}else if (turnPlayer == 4){
				Discard(1, -1, -1, players1, players2, players3, false);
			}
        }
		
		else if (nextCard.GetComponent<CardActivate>().casimirEffect)
		{
			
		}

        else if (nextCard.GetComponent<CardActivate>().teleportation)
        {
			// Teleportation adds two card backs to the playing seat's hand; PLACEHOLDER adds one.
			EnemyDraw(turnPlayer, cardBack);
			EnemyDraw(turnPlayer, cardBack);

        }

		else if (nextCard.GetComponent<CardActivate>().PLACEHOLDER)
		{
			EnemyDraw(turnPlayer, cardBack);
		}
		
		else if (nextCard.GetComponent<CardActivate>().cloning)
		{
			GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
			GameObject tabletop = GameObject.Find("Tabletop");
			// The clone was just parented last on the tabletop, so childCount-2 is the card under
			// it. With 4 children the clone is index 3 and index 2 is replayed.
			EnemyTransform(turnPlayer, tabletop.transform.GetChild(tabletop.transform.childCount-2).gameObject, cardBack);
		}

		else if (nextCard.GetComponent<CardActivate>().entanglement)
		{
			// Entanglement gives the extra turn to the seat after the current one, so seat 4
			// playing it sets player1ExtraTurn.
			ExtraTurn(GameObject.Find("GameManager").GetComponent<GameManager>().turnPlayer);

        }

		else if (nextCard.GetComponent<CardActivate>().radioactiveDecay)
		{
			// Discard random cards from the largest hands 

			// Get number of cards in players hand
			bool[] activePlayer = GameObject.Find("GameManager").GetComponent<GameManager>().mostCards;

			nextCard.GetComponent<CardActivate>().tempRand = -1;
			nextCard.GetComponent<CardActivate>().tempRand2 = -1;


			GameObject player1Hand = GameObject.Find("Hand");
            int count = player1Hand.transform.childCount;
			GameObject player2Hand = GameObject.Find("Player 2 Hand");
			int count2 = player2Hand.transform.childCount;
			nextCard.GetComponent<CardActivate>().p2Rand = UnityEngine.Random.Range(1, count2);

			GameObject player3Hand = GameObject.Find("Player 3 Hand");
            int count3 = player3Hand.transform.childCount;
            nextCard.GetComponent<CardActivate>().p3Rand = UnityEngine.Random.Range(1, count3);

            GameObject player4Hand = GameObject.Find("Player 4 Hand");
            int count4 = player4Hand.transform.childCount;
            nextCard.GetComponent<CardActivate>().p4Rand = UnityEngine.Random.Range(1, count4);



            // Pick two different random card indices for player 1's hand
            for (int j = 0; j <= 1; j++)
			{
                int temp = UnityEngine.Random.Range(0, count);
                if (count > 1)
                {
                    while (temp == nextCard.GetComponent<CardActivate>().tempRand)
                    {
                        temp = UnityEngine.Random.Range(0, count);


                    }
                }
                else
                {
                    // With one card or fewer, -1 is used, and Discard then falls back to a single
                    // random discard for player 1.
                    temp = -1;
                }
                // -1 means no index is stored yet. With count 1, both passes write -1 into
                // tempRand and tempRand2 stays -1.
                if (nextCard.GetComponent<CardActivate>().tempRand == -1)
                {
                    nextCard.GetComponent<CardActivate>().tempRand = temp;
                    Debug.Log(nextCard.GetComponent<CardActivate>().tempRand);
                }
                else
                {
                    nextCard.GetComponent<CardActivate>().tempRand2 = temp;
                    Debug.Log(nextCard.GetComponent<CardActivate>().tempRand2);

                }

            }


            Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);

            // Passing 2 removes up to two cards from each largest hand. The chosen player 1
            // indices only apply if player 1 is among them.
            Discard(2, nextCard.GetComponent<CardActivate>().tempRand, nextCard.GetComponent<CardActivate>().tempRand2, activePlayer[0], activePlayer[1], activePlayer[2], activePlayer[3]);

		}

		else 
		{
            Debug.Log("FAILURE");
        }
	   
	}


	/// <summary>
	/// Adds one cardBack instance to an AI hand without advancing the deck. Seat 1 and any other
	/// value are ignored.
	/// </summary>
	public static void EnemyDraw(int turnPlayer, GameObject cardBack)
	{
		if (turnPlayer == 2){
			GameObject cardInstance = Instantiate(cardBack);		
				cardInstance.transform.SetParent(GameObject.Find("Player 2 Hand").transform);
		}else if (turnPlayer == 3){
			GameObject cardInstance = Instantiate(cardBack);		
				cardInstance.transform.SetParent(GameObject.Find("Player 3 Hand").transform);
		}else if (turnPlayer == 4){
			GameObject cardInstance = Instantiate(cardBack);		
				cardInstance.transform.SetParent(GameObject.Find("Player 4 Hand").transform);
		}
	}

	/// <summary>
	/// Replays target for the same seat with notClone false, so the replay takes no second card
	/// back from the hand.
	/// </summary>
	public void EnemyTransform(int turnPlayer, GameObject target, GameObject cardBack)
	{
        // A copy of a Cloning card would clone again, without end
        if (!target.GetComponent<CardActivate>().cloning)
        {
            EnemyActivateCards(turnPlayer, target, cardBack, false);
        }
        

    }

}
