/*
 * Turns the player in 90-degree steps from Horizontal, Vertical and Roll input by parenting it
 * under a yaw, pitch or roll pivot and tweening that pivot with the Go tween library. The rotating
 * flag blocks new input until the tween's completion callback clears it and calls EnableCollider.
 * EnableCollider activates only the colliders whose forward vector equals world back.
 */
using UnityEngine;
using System;

public class PlayerRotation : MonoBehaviour 
{

    private bool rotating;

    [SerializeField]
    private Transform pitch;

    [SerializeField]
    private Transform yaw;

    [SerializeField]
    private Transform roll;

    [SerializeField]
    private Transform[] colliders;

    [SerializeField]
    private AudioSource aSource;

    private GoTweenConfig config;


    void Start() {
        EnableCollider();
    }


	void Update () 
    {
        // A full key press gives an axis of 1 or -1, so each value becomes 90, -90 or 0 degrees.
        float horizontal = Input.GetAxisRaw("Horizontal") * 90;
        float vertical = Input.GetAxisRaw("Vertical") * 90;
        float roll = Input.GetAxisRaw("Roll") * 90;
        if (horizontal != 0 || vertical != 0 || roll != 0) {
            Rotate(horizontal, vertical, roll);
        }
	}

    private void Rotate(float x, float y, float z) {
        if (CanRotate) {
            rotating = true;

            // Input is remapped into Euler(y, x, -z), so horizontal input turns about Y and
            // vertical input turns about X.
            config = new GoTweenConfig()
                .rotation(Quaternion.Euler(y, x, -z), true).onComplete(result => {
                    rotating = false;
                    EnableCollider();
                });

            if (x != 0) {
                transform.SetParent(yaw);
                Go.addTween(new GoTween(yaw, 0.25f, config));
            }

            if (y != 0) {
                transform.SetParent(pitch);
                Go.addTween(new GoTween(pitch, 0.25f, config));
            }

            if (z != 0) {
                transform.SetParent(roll);
                Go.addTween(new GoTween(roll, 0.25f, config));
            }

            aSource.Play();
        }
    }

    public bool CanRotate {
        get {
            return !rotating;
        }
    }

    public void EnableCollider() {
        foreach (Transform collider in colliders) {
            collider.gameObject.SetActive(collider.transform.forward == Vector3.back);
        }
    }

    public void Reset() {
        transform.rotation = Quaternion.Euler(UnityEngine.Random.Range(0, 4) * 90, UnityEngine.Random.Range(0, 4) * 90, UnityEngine.Random.Range(0, 4) * 90);
    }
}
