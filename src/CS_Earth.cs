/*
 * Tracks the Earth's life, which starts at 3, and shows it through the Animator's life parameter.
 * Trigger contacts repel enemies without harm, while animals and approaching planets each cost one
 * life, and a laser costs one life per 0.6 s of contact. Damage counts only in the PLAYING or
 * PHASE_START game states. Reaching zero sets GAME_OVER, plays the explosion and disables the
 * collider. Recover adds life back up to 3, and Reset restores everything for a new run.
 */
using UnityEngine;
public class CS_Earth : MonoBehaviour
{
    public AudioClip SE_Explode;
    public AudioClip SE_people;
    public AudioClip SE_recover;

    private CS_SoundMachine gSoundMachine;
    private CS_GameManager gGameManager;

    [HideInInspector]
    public int life;

    private float pLazerTimer;

    // Use this for initialization
    void Awake ()
    {
        gSoundMachine = GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
        gGameManager = GameObject.Find("GameManager").GetComponent<CS_GameManager>();
	}
    
    void Start()
    {
        Reset();
    }

    //何かに触れた
    void OnTriggerEnter(Collider theOther)
    {
        switch (theOther.gameObject.tag)
        {
            case "Enemy":
                CS_Enemy enemy = theOther.gameObject.transform.parent.GetComponent<CS_Enemy>();
                if (enemy.state != CS_Enemy.DYING)
                {
                    enemy.Repelled(transform.position);
                }
                break;

            case "Animal":
                CS_Animal animal = theOther.gameObject.transform.parent.GetComponent<CS_Animal>();
                // An animal counts only while its earthHit flag is false, and EarthHit is called
                // on it right after the damage.
                if (animal.earthHit == false)
                {
                    // The small explosion shows only when life is at least 2, that is, when this
                    // hit will not be the last; the final hit plays the Earth's own explosion
                    // instead.
                    if (2 <= life)
                    {
                        GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(1, animal.transform.position, 1f);
                    }
                    Damage();
                    animal.EarthHit();
                }
                break;

            case "Planet":
                CS_Planet planet = theOther.gameObject.transform.parent.GetComponent<CS_Planet>();
                if (planet.state == CS_Planet.APPROACHING)
                {
                    planet.EarthHit();
                    if (2 <= life)
                    {
                        // Planet hits explode at a fixed point rather than at the planet's
                        // position.
                        GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(1, new Vector3(0,0,150), 1f);
                    }

                    Damage();
                }

                break;
        }
    }

    //ダメージを受けた
    public void Damage()
    {
        if(gGameManager.gameState == "PLAYING" || gGameManager.gameState == "PHASE_START")
        {
            if(0 < life)
            {
                gSoundMachine.PlaySE(SE_people);
                life -= 1;
                if (life <= 0)
                {
                    gGameManager.SetGameState("GAME_OVER");
                    GetComponent<Animator>().Play("Earth_explode");
                    transform.Find("atmosphere_ugui").gameObject.SetActive(false);
                    // Disabling the collider stops any further trigger contacts after game over.
                    GetComponent<Collider>().enabled = false;
                    //音出し
                    gSoundMachine.PlaySE(SE_Explode);
                }
                else
                {
                    //色を変えてダメージを演出
                    SetColor();
                }
            }
        }
    }

    //木を植えた
    public void Recover()
    {
        if (gGameManager.gameState != "GAME_OVER")
        {
            gSoundMachine.PlaySE(SE_recover);
            // The sound plays even at full life, but life rises only from 1 or 2. So it never
            // exceeds 3, and an Earth already at 0 stays there.
            if (0 < life && life < 3)
            {
                life += 1;
                SetColor();
            }
        }
    }

    //レーザーに当たってる
    public void LazerHit(bool theHit, Vector3 thePoint)
    {
        if(theHit)
        {
            // The timer adds one fixed step per call, so it tracks real time only when called once
            // per physics step. After passing 0.6 s it resets and deals one damage, and any call
            // with theHit false clears it.
            pLazerTimer += Time.fixedDeltaTime;
            if(0.6f < pLazerTimer)
            {
                pLazerTimer = 0;
                if(2 <= life)
                {
                    GameObject.Find("ExplosionManager").GetComponent<CS_ExplosionManager>().MakeExplosion(1, thePoint, 1f);
                }
                Damage();
            }
        }
        else
        {
            pLazerTimer = 0;
        }
    }

    //再スタートする
    public void Reset()
    {
        life = 3;
        pLazerTimer = 0;
        // Restarts the revolve animation on layer 0 and re-enables the atmosphere and collider
        // that game over turned off.
        GetComponent<Animator>().Play("Earth_revolve", 0);
        GetComponent<Animator>().SetInteger("life", 3);
        transform.Find("atmosphere_ugui").gameObject.SetActive(true);
        GetComponent<Collider>().enabled = true;
        SetColor();
    }

    //地球の色を変える
    void SetColor()
    {
        GetComponent<Animator>().SetInteger("life", life);
    }
}
