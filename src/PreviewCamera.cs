/*
 * Copies the inspector-assigned wall list into a queue at Start; Update does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PreviewCamera : MonoBehaviour 
{
    [SerializeField]
    private List<Transform> initialWalls;
    private Queue<Transform> walls;

	void Start () 
    {
        walls = new Queue<Transform>(initialWalls);
	}
	
	void Update () 
    {
	
	}
}
