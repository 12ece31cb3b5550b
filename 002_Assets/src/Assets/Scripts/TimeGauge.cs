/*
 * Drives the time gauge character. SetRate fills the gauge and places the flower along the
 * reversed TimeGaugeChr path. Update picks the flower's face from the gauge rate, or shows a smile
 * while fever mode is on.
 */
using UnityEngine;

public class TimeGauge : ScriptBase
{
	public Gauge gauge;
	public GameObject flower;
	
	Vector3[] path;
	
	Link<tk2dSprite> boolsprite = new Link<tk2dSprite>( "TimeGaugeChr/Bool" );
	float smiletime = 0;
	
	tk2dSprite flowersprite;
	int[] flower_sprite_ids = new int[3];
	int smilespriteid;

	// Use this for initialization
	void Start()
	{
		path = iTweenPath.GetPathReversed( "TimeGaugeChr" );
		
		flowersprite = flower.GetComponent<tk2dSprite>();
		smilespriteid = flowersprite.GetSpriteIdByName("TimeGauge_Chr_1");
		
		flower_sprite_ids[0] = flowersprite.GetSpriteIdByName("TimeGauge_Chr_2");
		flower_sprite_ids[1] = flowersprite.GetSpriteIdByName("TimeGauge_Chr_3");
		flower_sprite_ids[2] = flowersprite.GetSpriteIdByName("TimeGauge_Chr_4");
		
		

		gauge.rate = 1;
	}

	// Update is called once per frame
	void Update()
	{
		if( Board.instance.feverMode > 0 )//smile
		{
			smiletime -= yTime.deltaTime;
			
			flowersprite.spriteId = smilespriteid;
			Show<tk2dSprite>( boolsprite, true );
		}
		else
		{
			// Maps rate to a face index. Rate 1.0 gives 3, which clamps to 2, so index 0 (Chr_2);
			// 0.5 gives index 1; 0.2 gives index 2 (Chr_4). The animation replays only when the
			// face changes.
			int val = 2 - Mathf.Clamp( (int)(gauge.rate * 3f ), 0, 2 );
			
			if( flowersprite.spriteId != flower_sprite_ids[val] ){
				
				flowersprite.spriteId = flower_sprite_ids[val];
				flower.animation.Play();
			}
			
			Show<tk2dSprite>( boolsprite, false );
		}
	}

	public void SetRate( float rate )
	{
		gauge.SetRate( rate );

		if( path == null )
			Debug.Log( "hahahahahahaha" );
		else
			iTween.PutOnPath( flower, path, rate );
	}
	
	

	public void PlayAni()
	{
		flower.animation.Play();
	}

	public void SetSmile( float time )
	{
		smiletime = time;
	}
}
