/*
 * Steps the road forward as the player advances; Reset restores its starting position.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
    [SerializeField]
    private PlayerMovement playerMovement;

    private Renderer rend;
    private float zOffset;

    private Vector3 initialPos;

	void Start () 
    {
        initialPos = transform.position;
        rend = GetComponent<Renderer>();
        zOffset = rend.bounds.size.z / 2;
	}
	
	void Update () 
    {
        // For a 40-unit road, zOffset is 20: once the player's z passes the road centre minus 5,
        // the road moves 10 units.
        if (playerMovement.transform.position.z - 5 > (transform.position.z - zOffset) + (zOffset / 2)) {
            transform.Translate(Vector3.forward * (zOffset / 2));
        }
	}

    public void Reset() {
        transform.position = initialPos;
    }
}
