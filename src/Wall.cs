using UnityEngine;
using System.Collections;

public class Wall : MonoBehaviour {

    // This variable is used by the WallSpawner script to determine the original rotation of the wall
    public float defaultYRotation;
    private Rigidbody[] blocks;

    private float radius = 3f;
    private float power = 3500.0f;

	void Start () {
        blocks = GetComponentsInChildren<Rigidbody>();
	}
	
    // Called when wall collides with player
    public void Explode(Vector3 pos)
    {
        // Sets all the blocks control to physics engine
        foreach (Rigidbody b in blocks)
        {
            b.isKinematic = false;
            b.gameObject.layer = LayerMask.NameToLayer("Default"); // Prevents player from colliding with flying blocks
        }

        // Applies explosion force to the blocks
        Vector3 explosionPos = (pos + Vector3.down * 0f) + Vector3.back * -1f;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            if (rb != null)
                rb.AddExplosionForce(power, explosionPos, radius, 3.0f);
        }

        // Deactivates collider of the wall
        transform.Find("Plane").gameObject.SetActive(false);

        StartCoroutine(DestroyWall());
    }

    // Waits some time and destroys the wall parent GameObject
    IEnumerator DestroyWall() {
        yield return new WaitForSeconds(8f);

        Destroy(this.gameObject);
    }
}
