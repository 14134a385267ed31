using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WallSpawner : MonoBehaviour
{
	[SerializeField]
	private Transform[] wallPrefabs; // Array of all the prefabs the spawner can choose from

    [SerializeField]
    private Transform[] initialSpawns; // Array of initial spawns

    [SerializeField]
    private SidePieceSpawner sidePieceSpawner;

    [SerializeField]
    private PlayerMovement playerMovement;

    private float wallSpace = 50;

	void Start()
	{
        // Spawns initial walls
        SpawnStartWalls();

        StartCoroutine(SpawnWall());
        StartCoroutine(spawnSidePiece());
	}

    // Spawns the initial walls at the initial spawn positions
    private void SpawnStartWalls()
    {
        for (int i = 0; i < initialSpawns.Length; i++)
        {
            SpawnRandomWall(initialSpawns[i].position);
        }
    }

    private IEnumerator spawnSidePiece()
    {
        while (true)
        {
            if (playerMovement.enabled)
            {
                sidePieceSpawner.SpawnSidePieces(this.transform);
            }
            yield return new WaitForSeconds(1);
        }
    }

    // Coroutine checks if player has created enough distance from the last wall and spawns a new one
	private IEnumerator SpawnWall ()
	{
        while (true) {
            yield return new WaitForSeconds(.1f);
            int pos = (int)(transform.position.z % wallSpace);
            if (pos <= 2 && enabled) {
                SpawnRandomWall(transform.position + (transform.forward * 100));
                yield return new WaitForSeconds(1);
            }
        }
    }

    // Chooses a random prefab and spawns it at a certain position
    void SpawnRandomWall(Vector3 position) {
        Transform wall = Instantiate(wallPrefabs[Random.Range(0, wallPrefabs.Length)]);
        wall.rotation = Quaternion.Euler(0, wall.GetComponent<Wall>().defaultYRotation, Random.Range(0, 4) * 90);
        wall.position = position;
    }

    public void Reset() {
        Wall[] objs = FindObjectsOfType<Wall>();

        for (int i = (objs.Length - 1); i >= 0; i--) {
            Destroy(objs[i].gameObject);
        }

        SpawnStartWalls();
    }
}
