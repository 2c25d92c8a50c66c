using UnityEngine;

public class DestroySFX : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, but the first scheduled destroy still removes the sound object 2s
        // after it spawns.
        Destroy(gameObject, 2f);
    }
}
