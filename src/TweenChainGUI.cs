/*
 * Builds a chain that plays one tween per cube in array order, all sharing one config (bounce
 * ease, magenta, spin, relative rise). It repeats the whole chain twice before logging.
 */
using UnityEngine;


public class TweenChainGUI : BaseDemoGUI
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

		var chain = new GoTweenChain( new GoTweenCollectionConfig().setIterations( 2 ) );
		chain.setOnCompleteHandler( c => Debug.Log( "chain complete" ) );

		foreach( var cube in cubes )
		{
			chain.append( new GoTween( cube, 0.5f, config ) );
		}

        _tween = chain;
	}
}
