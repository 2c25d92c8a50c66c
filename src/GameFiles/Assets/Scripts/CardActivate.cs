using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on each card prefab. The bool flags pick the effect, and ActivateNow runs only the first
/// true flag in the order below.
/// </summary>
public class CardActivate : MonoBehaviour
{
    //make this script attached to the cards prefabs made
    //create booleans for what card it will be
    //when the card is played, if the card is blackhole, then do  its effect. (no other seciton, ie else ifs)

    public bool blackHole, casimirEffect, teleportation, PLACEHOLDER, cloning, uncertaintyPrinciple, entanglement, radioactiveDecay;
    /// <summary>
    /// tempRand and tempRand2 are the player 1 hand indices picked by radioactive decay, with -1
    /// meaning no card. p2Rand to p4Rand are kept so DisableRadioactiveDecayEffects can find the
    /// same cards later.
    /// </summary>
    [HideInInspector] public int tempRand = -1, tempRand2 = -1, p2Rand, p3Rand, p4Rand;

    private GameObject gameManager;
    public bool timeOn = false;

    // Start is called before the first frame update
    void Start()
    {
        // Matches the rotation of the parent the card is spawned under.
        transform.rotation = transform.parent.rotation;
        gameManager = GameObject.Find("GameManager");
    }

    // Update is called once per frame
    void Update()
    {
    }

    //activate card function called after release of card in drag and drop function
    public void ActivateNow()
    {
        //-----------------------------------
        // 1 resource
        //-----------------------------------
        //Black Hole card logic
        if (blackHole)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().blackHoleEffect.SetActive(true);//enable blackhole effect
            Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);//play draw sound
            // Invoked by method name, so renaming BlackHoleDiscard or DisableBlackHoleEffect
            // silently stops them. The discard happens at 3s and the overlay goes off 1s later.
            Invoke("BlackHoleDiscard", 3f);
            Invoke("DisableBlackHoleEffect", 4f);
        }
        //Casmir effect logic
        else if (casimirEffect)
        {
            Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);
        }
        //Teleportation logic
        else if (teleportation)
        {            
            // Draw reads Deck.nextCard when it fires. By then the NextCard call below and the roll
            // triggered by Deck.drew have replaced it, so the two draws can give different cards.
            Invoke("Draw", 0.25f);
            Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);
            Invoke("Draw", 0.5f);
            GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
            // Static flag that makes Deck.Update roll one new card on its next frame, then clear
            // the flag.
            Deck.drew = true;
        }
        //-----------------------------------
        // 2 resources
        //-----------------------------------
        //Placeholder logic
        else if (PLACEHOLDER)
        {
            Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);
            Invoke("Draw", 0.25f);
            Deck.drew = true;
        }
        //Cloning logic
        else if (cloning) // Copies the effect of whatever card was played before. If the most previous card is a copy...
        {
            GameObject tabletop = GameObject.Find("Tabletop");
            int tabletopChildren = tabletop.transform.childCount;
            // With fewer than three Tabletop children nothing is copied. Otherwise the
            // second-to-last child is the source.
            if (tabletopChildren >= 3)
            {
                EffectsScript.Transform(gameObject, tabletop.transform.GetChild(tabletopChildren - 2).gameObject);
            }
        }
        //-----------------------------------
        // 3 resources
        //-----------------------------------
        //Uncertainty principle logic
        else if (uncertaintyPrinciple)
        {
            GameObject card = GameObject.Find("GameManager").GetComponent<Deck>().nextRandCard;
            if (card == GameObject.Find("GameManager").GetComponent<Deck>().cloning)
            {
                card = GameObject.Find("GameManager").GetComponent<Deck>().nextRandCard;
                // Rerolls nextRandCard, which the Transform call below reads again. The reroll can
                // land on cloning again.
                GameObject.Find("GameManager").GetComponent<Deck>().NextCard();
            }
            // nextRandCard is rolled from 1 to 7 with no uncertainty principle slot, so this card
            // never turns into itself.
            EffectsScript.Transform(gameObject, GameObject.Find("GameManager").GetComponent<Deck>().nextRandCard);
        }
        //-----------------------------------
        // 4 resources
        //-----------------------------------
        //Entanglement logic
        else if (entanglement)
        {
            Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);
            EffectsScript.ExtraTurn(GameObject.Find("GameManager").GetComponent<GameManager>().turnPlayer);
        }
        //-----------------------------------
        // 5 resources
        //-----------------------------------
        //Radioactive Decay logic
        else if (radioactiveDecay)
        {
            bool[] mostCards = GameObject.Find("GameManager").GetComponent<GameManager>().mostCards;

            //used to disable highlight effect from both targeted cards
            tempRand = -1;

            //find closest target for each player
            tempRand2 = -1;
            GameObject player1Hand = GameObject.Find("Hand");
            int p1Child = player1Hand.transform.childCount;

            GameObject player2Hand = GameObject.Find("Player 2 Hand");
            int p2Child = player2Hand.transform.childCount;
            // The max is exclusive, so this picks 1 to count-1 and never 0. Index 0 is outlined
            // separately below. With one card or fewer the value is skipped by the > 1 checks.
            p2Rand = Random.Range(1, p2Child);

            GameObject player3Hand = GameObject.Find("Player 3 Hand");
            int p3Child = player3Hand.transform.childCount;
            p3Rand = Random.Range(1, p3Child);

            GameObject player4Hand = GameObject.Find("Player 4 Hand");
            int p4Child = player4Hand.transform.childCount;
            p4Rand = Random.Range(1, p4Child);

            //random number for 2 cards
            for (int i = 0; i <= 1; i++)
            {
                // Picks 0 to p1Child-1. On the first pass tempRand is -1, so the loop below
                // doesn't run.
                int rand = Random.Range(0, p1Child);
                if(p1Child > 1)
                {
                    // Needs at least two cards or it could never exit, which is why a one-card
                    // hand gets -1 instead.
                    while (tempRand == rand) //changes rand but checks if its the same rand as before. loops until its a different number
                    {
                        rand = Random.Range(0, p1Child);
                    }
                }
                else
                {
                    rand = -1;
                }
                //use the countDown rand if the first one is taken, else use the first
                if (tempRand == -1)
                {
                    tempRand = rand;
                    Debug.Log(tempRand);
                }
                else
                {
                    tempRand2 = rand;
                    Debug.Log(tempRand2);
                }
            }

            //get highest amount of cards for each player, enabling associated outline
            if(mostCards[0] && p1Child > 1) //player1
            {
                // Child 2 of a card is the outline object, so card prefabs need at least three
                // children.
                player1Hand.transform.GetChild(tempRand).GetChild(2).gameObject.SetActive(true);
            }
            if (mostCards[0] && p1Child > 1) //player1
            {
                player1Hand.transform.GetChild(tempRand2).GetChild(2).gameObject.SetActive(true);
            }
            if (mostCards[1] && p2Child > 1) //player 2
            {
                player2Hand.transform.GetChild(p2Rand).GetChild(2).gameObject.SetActive(true);
            }
            // Index 0 plus the random index from 1 to n-1 outlines two different cards when n > 1,
            // or just one card when n is 1.
            if (mostCards[1] && p2Child > 0) //player 2
            {
                player2Hand.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            }
            if (mostCards[2] && p3Child > 1) //player 3
            {
                player3Hand.transform.GetChild(p3Rand).GetChild(2).gameObject.SetActive(true);
            }
            if (mostCards[2] && p3Child > 0) //player 3
            {
                player3Hand.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            }
            if (mostCards[3] && p4Child > 1) //player 4
            {
                player4Hand.transform.GetChild(p4Rand).GetChild(2).gameObject.SetActive(true);
            }
            if (mostCards[3] && p4Child > 0) //player 4
            {
                player4Hand.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
            }

            Instantiate(GameObject.Find("GameManager").GetComponent<GameManager>().drawSound);
            Invoke("DisableRadioactiveDecayEffects", 2.5f);
            // Both fire at 2.5s. DisableRadioactiveDecayEffects depends on p2Rand, p3Rand and
            // p4Rand still holding the values set above.
            Invoke("DiscardForRadioactiveDecay", 2.5f);
        }
    }

    private void Draw()
    {
        //Draw a new card to the player's hand
        EffectsScript.Draw(GameObject.Find("GameManager").GetComponent<Deck>().nextCard);
    }

    private void BlackHoleDiscard()
    {
        EffectsScript.Discard(1, -1, -1, false, GameObject.Find("GameManager").GetComponent<GameManager>().player2,
                                                GameObject.Find("GameManager").GetComponent<GameManager>().player3,
                                                GameObject.Find("GameManager").GetComponent<GameManager>().player4);
    }

    private void DiscardForRadioactiveDecay()
    {
        bool[] mostCards = GameObject.Find("GameManager").GetComponent<GameManager>().mostCards;

        // Passes the two player 1 indices picked above, -1 when unused, and each player's
        // mostCards flag.
        EffectsScript.Discard(2, tempRand, tempRand2, mostCards[0], mostCards[1], mostCards[2], mostCards[3]); //action 2 will run discard for radioactive decay

    }


    //---------------------------------
    // for panic button
    //---------------------------------
    public void PanicButton()
    {
        // Only schedules the black hole overlay to switch off after 4s.
        Invoke("DisableBlackHoleEffect", 4f);
    }

    public void DisableBlackHoleEffect()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().blackHoleEffect.SetActive(false);
    }

    //disables outlines on randomized cards
    public void DisableRadioactiveDecayEffects()
    {
        // Child counts are read again here because hands may have changed since the outlines were
        // turned on.
        bool[] mostCards = GameObject.Find("GameManager").GetComponent<GameManager>().mostCards;

        GameObject player2Hand = GameObject.Find("Player 2 Hand");
        int p2Child = player2Hand.transform.childCount;

        GameObject player3Hand = GameObject.Find("Player 3 Hand");
        int p3Child = player3Hand.transform.childCount;

        GameObject player4Hand = GameObject.Find("Player 4 Hand");
        int p4Child = player4Hand.transform.childCount;

        if (mostCards[1] && p2Child > 1) //player 2
        {
            player2Hand.transform.GetChild(p2Rand).GetChild(2).gameObject.SetActive(false);
        }
        if (mostCards[1] && p2Child > 0)//player 2
        {
            player2Hand.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        }
        if (mostCards[2] && p3Child > 1)//player 3
        {
            player3Hand.transform.GetChild(p3Rand).GetChild(2).gameObject.SetActive(false);
        }
        if (mostCards[2] && p3Child > 0)//player 3
        {
            player3Hand.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        }
        if (mostCards[3] && p4Child > 1)//player 4
        {
            player4Hand.transform.GetChild(p4Rand).GetChild(2).gameObject.SetActive(false);
        }
        if (mostCards[3] && p4Child > 0)//player 4
        {
            player4Hand.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
        }
    }
}
