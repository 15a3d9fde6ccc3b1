/*
 * Moves an anchor that holds one enemy, with the motion chosen by the type given to Init and run
 * in FixedUpdate. Some types sway movePoint sideways under a pull toward x 0 while bobbing it on a
 * sine. Others rotate the whole slot, drift it away and erase it together with its enemy, or slide
 * it and reverse at the screen edges. Erase detaches the enemy and removes the entry at index from
 * the enemy manager's slot list.
 */
using UnityEngine;

public class CS_Slot : MonoBehaviour {
	//インスペクターで設定する
	public const bool SHOW_DEBUG_OBJ = false;
	public GameObject movePoint;
	//参照する
	CS_EnemyManager gEnemyManager;
	CS_GameManager gGameManager;
	//自分の変数
	public int index;
	private int pType;
	[HideInInspector]
	public int column;
	[HideInInspector]
	public int row;
	private float pVelocity;
	private float pVelocity2;
	private float pAngularVelocity;
	private float pAngle;
	[HideInInspector]
	public CS_Enemy pEnemy;

	// Use this for initialization
	void Awake () {
		// With SHOW_DEBUG_OBJ false, the testMesh marker under movePoint is hidden.
		if (!SHOW_DEBUG_OBJ) {
			movePoint.transform.Find ("testMesh").gameObject.SetActive (false);
		}
		//参照する
		gEnemyManager = GameObject.Find( "EnemyManager" ).GetComponent<CS_EnemyManager>();
		gGameManager = GameObject.Find( "GameManager" ).GetComponent<CS_GameManager>();
	}

	public void Init( int theIndex, int theType, int theInt_0, int theInt_1, int theInt_2, float theFloat_0, float theFloat_1, float theFloat_2 ){
		//初期化する
		index = theIndex;
		pType = theType;
		switch( pType ){
			case 0:	//左から右へ触手が揺れるタイプ
				column = theInt_0;
				row = theInt_1;
				pVelocity = 50f;
				pAngularVelocity = 126f * Mathf.Deg2Rad;	//でかい敵
				pAngle = 0f;
				break;
			case 1:	//円形にぐるぐる揺れる
				// Types 1 and 3 offset movePoint from the slot by theFloat_0, so rotating the slot
				// swings it in a circle. theFloat_1 is the starting angle in degrees, and
				// theFloat_2 is degrees per second for Rotate.
				movePoint.transform.localPosition = new Vector3( 0f, theFloat_0, 0f );
				pAngle = theFloat_1;
				transform.Rotate( new Vector3( 0f, 0f, pAngle ) );
				pAngularVelocity = theFloat_2;	//でかい敵
				break;
			case 2:	//左から右へ触手が揺れるタイプ。ただしそれぞれのスロットにdyが初期値0で与えられる
				column = theInt_0;
				row = theInt_1;
				pVelocity = 50f;
				pVelocity2 = -300f;
				pAngularVelocity = 126f * Mathf.Deg2Rad;	//でかい敵
				pAngle = 0f;
				break;
			case 3:	//円形にぐるぐる揺れるがdzに設定できる
				movePoint.transform.localPosition = new Vector3( 0f, 0f, theFloat_0 );
				pAngle = theFloat_1;
				transform.Rotate( new Vector3( 0f, pAngle, 0f ) );
				pAngularVelocity = theFloat_2;	//でかい敵
				break;
			case 4:	//左から右へ触手が揺れるタイプ。ただしそれぞれのスロットに、横スクロールバージョンのdxが初期値0で与えられる
				column = theInt_0;
				row = theInt_1;
				pVelocity = 50f;
				pVelocity2 = theFloat_0;
				pAngularVelocity = 126f * Mathf.Deg2Rad;	//でかい敵
				pAngle = 0f;
				break;
			case 5:	//左右にスライドしつつ左右に触手が揺れる。横スクロール対応。
				pVelocity = theFloat_0;	//dxをもらう
				pAngularVelocity = 126f * Mathf.Deg2Rad;	//でかい敵
				pAngle = 0f;
				break;
			}
	}

	public void ReNumber( int theIndex ){
		index = theIndex;
	}

	void FixedUpdate () {
		switch( pType ){
			case 0:	//左から右へ触手が揺れるタイプ
				Vector3 v = movePoint.transform.localPosition;
				// Speed changes by 50 per second toward x 0, so the point oscillates. Starting at
				// x 0 with speed 50, it peaks at x 25 after 1 second and swings between -25 and 25
				// every 4 seconds. The bob turns 126 degrees per second, a period of about 2.86
				// seconds.
				if( 0f < movePoint.transform.localPosition.x ){
					pVelocity -= 50f * Time.fixedDeltaTime;
				}else{
					pVelocity += 50f * Time.fixedDeltaTime;
				}
				v.x += pVelocity * Time.fixedDeltaTime;
				pAngle += Time.fixedDeltaTime * pAngularVelocity;
				v.y = Mathf.Sin( pAngle ) * 20f;
				movePoint.transform.localPosition = v;
				break;
			case 1:	//円形にぐるぐる揺れる
				// Rotation stops during STAGE_CLEAR_1 and STAGE_CLEAR_2.
				if( gGameManager.gameState != "STAGE_CLEAR_1" && gGameManager.gameState != "STAGE_CLEAR_2" ){
					transform.Rotate( new Vector3( 0f, 0f, pAngularVelocity * Time.fixedDeltaTime ) );
				}
				break;
			case 2:	//左から右へ触手が揺れるタイプ。ただしそれぞれのスロットにdyが初期値0で与えられる
				v = movePoint.transform.localPosition;
				if( 0f < movePoint.transform.localPosition.x ){
					pVelocity -= 50f * Time.fixedDeltaTime;
				}else{
					pVelocity += 50f * Time.fixedDeltaTime;
				}
				v.x += pVelocity * Time.fixedDeltaTime;
				pAngle += Time.fixedDeltaTime * pAngularVelocity;
				v.y = Mathf.Sin( pAngle ) * 20f;
				movePoint.transform.localPosition = v;
				//丸ごと落としていくのみ。
				transform.Translate( new Vector3( 0f, pVelocity2 * Time.fixedDeltaTime, 0f ), Space.World );
				if( transform.position.y < -320f ){
					if( pEnemy != null ){
						pEnemy.Erase();
					}
					Erase();
				}
				break;
			case 3:	//円形にぐるぐる揺れるがdzに設定できる
				if( gGameManager.gameState != "STAGE_CLEAR_1" && gGameManager.gameState != "STAGE_CLEAR_2" ){
					transform.Rotate( new Vector3( 0f, pAngularVelocity * Time.fixedDeltaTime, 0f ) );
				}
				break;
			case 4:	//左から右へ触手が揺れるタイプ。ただしそれぞれのスロットにdyが初期値0で与えられる
				v = movePoint.transform.localPosition;
				if( 0f < movePoint.transform.localPosition.x ){
					pVelocity -= 50f * Time.fixedDeltaTime;
				}else{
					pVelocity += 50f * Time.fixedDeltaTime;
				}
				v.x += pVelocity * Time.fixedDeltaTime;
				pAngle += Time.fixedDeltaTime * pAngularVelocity;
				v.y = Mathf.Sin( pAngle ) * 20f;
				movePoint.transform.localPosition = v;
				//丸ごと落としていくのみ。
				transform.Translate( new Vector3( pVelocity2 * Time.fixedDeltaTime, 0f, 0f ), Space.World );
				// The off-screen limit checked is the one in the direction of drift: x 800 when
				// moving right, -800 when moving left.
				if( 0f < pVelocity2 ){
					if( 800f < transform.position.x ){
						if( pEnemy != null ){
							pEnemy.Erase();
						}
						Erase();
					}
				}else{
					if( transform.position.x < -800f ){
						if( pEnemy != null ){
							pEnemy.Erase();
						}
						Erase();
					}
				}
				break;
			case 5:	//左右にスライドしつつ左右に触手が揺れる。横スクロール対応。
				//画面外に出たら右端or左端に出す
				//左右にスライド
				v = movePoint.transform.localPosition;
				pAngle += Time.fixedDeltaTime * pAngularVelocity;
				v.y = Mathf.Sin( pAngle ) * 40f;
				movePoint.transform.localPosition = v;

				transform.Translate( new Vector3( pVelocity  * Time.fixedDeltaTime, 0f, 0f ), Space.World );

				Camera cam = GameObject.Find( "Main Camera" ).GetComponent<Camera>();
				CS_ValueHolder vh = GameObject.FindWithTag( "ValueHolder" ).GetComponent<CS_ValueHolder>();
				Vector3 vScreen = cam.WorldToScreenPoint( transform.position );
				//2つの画面外判定
				if( 0f < pVelocity ){
					if( vh.rightLine < vScreen.x ){
						pVelocity *= -1f;
					}
				}else{
					if( vScreen.x < vh.offsetX ){
						pVelocity *= -1f;
					}
				}
				break;
		}
	}

	public void Attach( CS_Enemy theEnemy ){
		pEnemy = theEnemy;
	}

	public void Detach(){
		pEnemy = null;
	}

	public void Erase(){
		if( pEnemy != null )
		{
			pEnemy.Detach( 0 );
			pEnemy = null;
		}
		gEnemyManager.RemoveFromSlotList( index );
		enabled = false;	// 消えるまでの同じフレームのFixedUpdateで二度消さない
		Destroy( gameObject );
	}

	void OnDestroy(){
		movePoint = null;
	}
}
