using UnityEngine;

public class SidePieceSpawner : MonoBehaviour
{
    [SerializeField]
    private Transform[] prefabs;

    private int spawnDistance = 150;

    // Spawns sidepieces in a line at start
    public void Start()
    {
        for (int i = 0; i < spawnDistance; i += 2)
        {
            SpawnSidePieces(new Vector3(0, 4.5f, i));
        }
    }

    public void SpawnSidePieces(Transform trans) {
                        
        // World is moving instead of the player thus the objects must spawn bit further away
        SpawnSidePieces(trans.position + (trans.forward * (spawnDistance - 20)));
    }

    // Spawns sidepieces using offset from a position
    public void SpawnSidePieces(Vector3 pos) {
        Transform sPiece = Instantiate(prefabs[Random.Range(0, prefabs.Length)]); // Spawns a random prefab from array

        sPiece.position = pos;
        sPiece.Rotate(Vector3.forward, Random.Range(0, 360)); 

        // Translates the object down by 10
        float lowerBy = -10f;
        sPiece.Translate(Vector3.up * lowerBy);

    }

    // Resets the world to default state
    public void Reset() {

        // This foreach disables the renderer of all sidepiece GameObjects to give "fake" reset effect
        foreach (GameObject sidePiece in GameObject.FindGameObjectsWithTag("Side Piece")) {
            foreach (Renderer r in sidePiece.GetComponentsInChildren<Renderer>())
            {
                r.enabled = false;
            }

            // and after time they are destroyed
            Destroy(sidePiece, 0.2f);
        }

        // Spawns initial objects again
        Start();
    }
}
