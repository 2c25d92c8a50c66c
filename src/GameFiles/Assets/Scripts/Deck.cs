using UnityEngine;

public class Deck : MonoBehaviour
{
    /// <summary>
    /// nextCard is what Draw hands out. nextRandCard is only read by the uncertainty principle
    /// card.
    /// </summary>
    public GameObject nextCard, nextRandCard, blackHole, casimirEffect, teleportation, PLACEHOLDERCARD, cloning, uncertaintyPrinciple, entanglement, radioactiveDecay;

    /// <summary>
    /// Static, so it is shared by every Deck. Any script setting it causes exactly one reroll on
    /// the next Update.
    /// </summary>
    public static bool drew;

    public float deckSize = 40f;

    private float fireRate = 1f;
    private float fireTime;

    //----------------------
    // Automatically assice a new card without showing the player hand
    //----------------------

    // Start is called before the first frame update
    void Start()
    {
        // Rolls once at start so nextCard and nextRandCard are set before the first draw.
        NextCard();
    }

    // Update is called once per frame
    void Update()
    {
        if (drew == true)
        {
            NextCard();
            drew = false;
        }
    }

    //create the next card with a random number
    //if statements check the random number, give the first card variable the card, and the second card variable the new random number
    public void NextCard()
    {
        // The max is exclusive, so this gives 1 to 7. Uncertainty principle has no slot, so
        // nextRandCard is never that card.
        int randomCard = Random.Range(1, 8);  // generates a random number between 1 and 7
        
        if (randomCard == 1)
        {
            nextRandCard = blackHole;
        }
        else if (randomCard == 2)
        {
            nextRandCard = casimirEffect;
        }
        else if (randomCard == 3)
        {
            nextRandCard = teleportation;
        }
        else if (randomCard == 4)
        {
            nextRandCard = PLACEHOLDERCARD;
        }
        else if (randomCard == 5)
        {
            nextRandCard = cloning;
        }
        else if (randomCard == 6)
        {
            nextRandCard = entanglement;
        }
        else if (randomCard == 7)
        {
            nextRandCard = radioactiveDecay;
        }

        // Gives 1 to 8, so each of the eight cards has a 1 in 8 chance, which is 12.5%.
        int rand = Random.Range(1, 9);
        if (rand == 1) // gives a 12.5% chance for a specific card to be drawn
        {
            nextCard = blackHole;
        }
        else if (rand == 2)
        {
            nextCard = casimirEffect;
        }
        else if (rand == 3)
        {
            nextCard = teleportation;
        }
        else if (rand == 4)
        {
            nextCard = PLACEHOLDERCARD;
        }
        else if (rand == 5)
        {
            nextCard = cloning;
        }
        else if (rand == 6)
        {
            nextCard = uncertaintyPrinciple;
        }
        else if (rand == 7)
        {
            nextCard = entanglement;
        }
        else if (rand == 8)
        {
            nextCard = radioactiveDecay;
        }
    }

}
