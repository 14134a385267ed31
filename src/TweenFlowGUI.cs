/*
 * Builds a flow that starts two tweens per cube at set times, repeats twice and logs on
 * completion.
 */
using UnityEngine;


public class TweenFlowGUI : BaseDemoGUI
{
	public Transform[] cubes;


	void Start()
	{
		var config = new GoTweenConfig()
				.setEaseType( GoEaseType.BounceOut )
				.materialColor( Color.magenta, "_Color", false )
				.eulerAngles( new Vector3( 0, 360, 0 ), false )
				.position( new Vector3( 2, 8, 0 ), true )
				.setIterations( 2, GoLoopType.PingPong );

		var flow = new GoTweenFlow( new GoTweenCollectionConfig().setIterations( 2 ) );
		flow.setOnCompleteHandler( c => Debug.Log( "flow complete" ) );

		var offset = 0.0f;
		foreach( var cube in cubes )
		{
			flow.insert( offset, new GoTween( cube, 0.5f, config ) );
			// Start times step 0 and 1 for the first cube, 1.25 and 2.25 for the second, then 2.5
			// and 3.5.
			offset++;

			flow.insert( offset, new GoTween( cube, 0.5f, config ) );
			offset += 0.25f;
		}

        _tween = flow;
    }
}
