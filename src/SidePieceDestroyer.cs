using UnityEngine;

public class SidePieceDestroyer : MonoBehaviour
{
    // Destroys sidepieces when they are out of reach
    void OnTriggerEnter(Collider other)
    {
        Destroy(other.gameObject);
    }
}
