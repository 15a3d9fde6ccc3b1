/*
 * A fragment of a broken rock that flies under physics and, after a 0.1 second grace period,
 * checks its screen position every physics step. Leaving past the top or bottom, or slowing below
 * 100 units per second, erases it, and crossing the side edge it is heading toward flips its x
 * velocity with a sound. Its triggers hit enemies, animals and rocks, and hitting an animal or
 * rock uses the shard up. Erase removes the entry at pIndex from the torpedo manager's shard list.
 */
using UnityEngine;

public class CS_RockShard : MonoBehaviour {

	public AudioClip SE_Bounce;

	//コンポーネント
	Rigidbody pRigidbody;
	//参照物
	CS_TorpedoManager gTorpedoManager;
	CS_ValueHolder gValueHolder;
	Camera gCamera;
	CS_SoundMachine gSoundMachine;
	//自分の変数
	private float pTimer; //被シャッター玉に当たるまでのタイマー
	private int pIndex;
	private int pState;	//特になし
	private int pLife;	//特になし
	private int pLR;	//反射計算に使用する。

	void Awake(){
		pRigidbody = GetComponent<Rigidbody>();
		gTorpedoManager = GameObject.Find( "TorpedoManager" ).GetComponent<CS_TorpedoManager>();
		gValueHolder = GameObject.FindWithTag( "ValueHolder" ).GetComponent<CS_ValueHolder>();
		gCamera = GameObject.Find( "Main Camera" ).GetComponent<Camera>();
		gSoundMachine = GameObject.FindWithTag( "SoundMachine" ).GetComponent<CS_SoundMachine>();
		pTimer = 0.1f;
	}

	public void Init( int theIndex, Vector3 thePosition, Vector3 theDirection ){
		//初期化する
		pIndex = theIndex;
		transform.position = thePosition;
		pRigidbody.AddForce( theDirection );
		pRigidbody.AddRelativeTorque( new Vector3( Random.value, Random.value, Random.value ) * 10f, ForceMode.VelocityChange );
		pTimer = 0.1f;
	}

	void FixedUpdate(){
		//タイマー時間になったら処理
		if( 0f < pTimer ){
			// Inside FixedUpdate, Time.deltaTime equals the fixed step, so the grace period is 0.1
			// seconds.
			pTimer -= Time.deltaTime;
		}else{
			//反射計算
			Vector3 v = pRigidbody.velocity;
			if( v.x < 0f ){
				pLR = -1;
			}else{
				pLR = 1;
			}
			//画面外判定
			Vector3 vScreen = gCamera.WorldToScreenPoint( transform.position );
			int iFlg = 0;
			// The top bound has a 100 pixel margin. Only the side the shard is moving toward is
			// checked: offsetX when moving left, rightLine when moving right.
			if( vScreen.y < gValueHolder.offsetY ){
				iFlg = 1;
			}else if( gValueHolder.offsetY + gCamera.pixelHeight + 100f < vScreen.y ){
				iFlg = 1;
			}else if( pLR == -1 ){
				if( vScreen.x < gValueHolder.offsetX ){
					iFlg = 2;
				}
			}else if( gValueHolder.rightLine < vScreen.x ){
				iFlg = 2;
			}
			// Leaving past the top or bottom is checked first, then low speed, so a slow shard at
			// a side edge is erased instead of bounced.
			if( iFlg == 1 ){
				Erase();
			}else if( v.sqrMagnitude < 100f * 100f ){
				Erase();
			}else if( iFlg == 2 ){
				//反射するぜ
				v.x = -v.x;
				pRigidbody.velocity = v;
				pLR *= -1;
				gSoundMachine.PlaySE( SE_Bounce );
			}
		}
	}

	void OnTriggerEnter( Collider theOther ){
		switch( theOther.gameObject.tag ){
		case "Enemy":
			// An enemy hit does not use the shard up, and enemies already in the DYING state are
			// skipped.
			CS_Enemy enemy = theOther.gameObject.transform.parent.GetComponent<CS_Enemy>();
			if( enemy.state != CS_Enemy.DYING ){
				enemy.TorpedoHit( pRigidbody.velocity, true );
			}
			break;
		case "Animal":
			if( enabled ){
				CS_Animal animal = theOther.gameObject.transform.parent.GetComponent<CS_Animal>();
				animal.Damage( pRigidbody.velocity, true, false );
				GameObject.Find( "ExplosionManager" ).GetComponent<CS_ExplosionManager>().MakeExplosion( 2, transform.position, 1f );
				Erase();
			}
			break;
		case "Rock":
			if( enabled ){
				CS_Rock rock = theOther.gameObject.transform.parent.GetComponent<CS_Rock>();
				rock.TorpedoHit( pRigidbody.velocity, true );
				GameObject.Find( "ExplosionManager" ).GetComponent<CS_ExplosionManager>().MakeExplosion( 2, transform.position, 1f );
				Erase();
			}
			break;
		default:
			print( "岩の破片がなんか謎のものに当たった" );
			break;
		}
	}

	public void ReNumber( int theIndex ){
		pIndex = theIndex;
	}

	public void Erase(){
		gTorpedoManager.RemoveFromRockShardList( pIndex );
		enabled = false;	// 消えるまでの同じフレームのFixedUpdateやトリガーで二度消さない
		Destroy( gameObject );
	}

	void OnDestroy(){
	}
}
