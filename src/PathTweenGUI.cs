using UnityEngine;


public class PathTweenGUI : BaseDemoGUI
{
	public Transform cube;
	public Transform optionalLookTarget;


	/// <summary>
	/// Iterations of -1 loop the path without end, and PingPong runs it back and forth along the
	/// spline.
	/// </summary>
	void Start()
	{
		// create a new spline and initialize it with a path
		var spline = new GoSpline( "demoRoute" );
		
		
		// create a tween for our spline
        _tween = Go.to( cube, 4f, new GoTweenConfig()
    		.positionPath( spline, true, GoLookAtType.Target, optionalLookTarget )
    		.setIterations( -1, GoLoopType.PingPong ) );
	}

}
