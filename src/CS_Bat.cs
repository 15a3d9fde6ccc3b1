/*
 * Drives a bat that swings by turning about its X axis between 130 and -130 degrees, as a state
 * machine advanced in FixedUpdate. Pointer input sets a pressed flag. That flag starts a swing
 * from rest and speeds it up while held. A laser can take over the motion through LazerHit, and
 * the bat goes back to rest once released. Trigger contacts give enemies, animals and planets a
 * direction taken from the bat's normal or from the HomeBase, and GetReflection uses the same
 * normal to bounce a velocity.
 */
using UnityEngine;
public class CS_Bat : MonoBehaviour
{
    public AudioClip SE_Swing;
    public AudioClip SE_BallHit;

    /// <summary>
    /// Angles are degrees about X: 130 is the rest pose and -130 the end of the swing, so a full
    /// sweep covers 260 degrees. Speeds are in degrees per second, and ACCEL and RESIST are in
    /// degrees per second squared.
    /// </summary>
    public const int DEFAULTROTATION = 130;
    public const int MAXROTATION = -130;
    public const int SPEED_START = 700;
    public const float ACCEL = 14000f;
    public const float RESIST = 10000f;
    public const float SPEED_SWINGBACK = 800f;
    // バットの状態 
    public const int READY = 0;//ボタン受付可能
    public const int GO = 1;//スイングへ
    public const int STAY = 2;//最後までいったぞー
    public const int BACK = 3;//もとへ
    public const int LAZERGO = 10;//レーザーへ

    [HideInInspector]
    public int pState_swing;
    [HideInInspector]
    public float pRotation;

    private float pRotateSpeed;
    /// <summary>
    /// Set by OnPointerDown so that the first GO step loads the start speed and plays the swing
    /// sound only once.
    /// </summary>
    private bool pOneTimeInit;
    private bool pButtonPressed;
    private CS_SoundMachine gSoundMachine;
    private Rigidbody pRigidbody;
    
    void Start()
    {
        gSoundMachine = GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
        pRigidbody = GetComponent<Rigidbody>();
        // The bat starts at rest even though Reset puts it in BACK.
        pRotation = DEFAULTROTATION;
        transform.rotation = Quaternion.Euler(new Vector3(pRotation, 90f, 0));
        pRotateSpeed = 0;

        // The angle is already 130, so the first BACK step clamps at once and moves the bat to
        // READY.
        Reset();
    }

    //リセット
    public void Reset()
    {
        pState_swing = BACK;
        pButtonPressed = false;
    }

    //回転の計算
    void FixedUpdate()
    {
        switch (pState_swing)
        {
            case READY:
                break;
            case GO:
                if(pOneTimeInit)
                {
                    pOneTimeInit = false;
                    pRotateSpeed = SPEED_START;
                    //音出し
                    gSoundMachine.PlaySE(SE_Swing);
                }
                // The speed is positive, so subtracting moves the bat toward -130.
                pRotation -= pRotateSpeed * Time.fixedDeltaTime;
                if (pRotation <= MAXROTATION)
                {
                    pRotation = MAXROTATION;
                    pState_swing = STAY;
                }
                SetRotation();
                //これより下は、速度計算
                if (pButtonPressed)
                {
                    // While the button is held, the net change is 14000 - 10000 = +4000 deg/s², so
                    // the swing speeds up. Once released, only RESIST acts, and a speed of 700
                    // drops to zero in 0.07 s, which sends the bat BACK partway through the sweep.
                    pRotateSpeed += ACCEL * Time.fixedDeltaTime;
                }
                pRotateSpeed -= RESIST * Time.fixedDeltaTime;
                if (pRotateSpeed <= 0)
                {
                    pRotateSpeed = 0;
                    // This check runs after the end-stop check, so a step that both reaches -130
                    // and runs out of speed ends in BACK rather than STAY.
                    pState_swing = BACK;
                }
                break;
            case STAY:
                // The bat holds at the end of the swing until the button is released.
                if(!pButtonPressed)
                {
                    pState_swing = BACK;
                }
                break;
            case BACK:
                // At 800 deg/s, the full 260-degree return takes 0.325 s.
                pRotation += SPEED_SWINGBACK * Time.fixedDeltaTime;
                if(DEFAULTROTATION <= pRotation)
                {
                    pRotation = DEFAULTROTATION;
                    pState_swing = READY;
                }
                SetRotation();
                break;

            case LAZERGO:
                // Under the laser the bat creeps forward at 20 deg/s while held and falls back at
                // 200 deg/s when released, within the same range. The state itself changes only
                // through LazerHit.
                if(pButtonPressed)
                {
                    pRotation -= 20f * Time.fixedDeltaTime;
                    if(pRotation <= MAXROTATION)
                    {
                        pRotation = MAXROTATION;
                    }
                }
                else
                {
                    pRotation += 200f * Time.fixedDeltaTime;
                    if(DEFAULTROTATION <= pRotation)
                    {
                        pRotation = DEFAULTROTATION;
                    }
                }
                SetRotation();
                break;
        }
    }

    private void SetRotation()
    {
        // The rotation is applied through the Rigidbody rather than the transform, and only the X
        // angle varies; Y stays at 90.
        pRigidbody.MoveRotation(Quaternion.Euler(new Vector3(pRotation, 90f, 0)));
    }

    //マウスが押された
    public void OnPointerDown()
    {
        // A new swing can start only from READY. Presses during GO, STAY or BACK are ignored and
        // leave pButtonPressed unchanged.
        if (pState_swing == READY)
        {
            if(!pButtonPressed)
            {
                pButtonPressed = true;
                pOneTimeInit = true;
                pState_swing = GO;
            }
        }
        else if(pState_swing == LAZERGO)
        {
            // In LAZERGO a press only marks the button as held; the state stays until LazerHit
            // releases it.
            if(!pButtonPressed)
            {
                pButtonPressed = true;
            }
        }
    }

    //マウスが離された
    public void OnPointerUp()
    {
        // Release clears the flag in every state. GO then decelerates, and STAY and LAZERGO start
        // returning.
        pButtonPressed = false;
    }
    
    //反射方向を返す
    public Vector3 GetReflection(Vector3 theVelocity)
    {
        // Mirrors the incoming velocity across the bat's normal.
        Vector3 reflection = Vector3.Reflect(theVelocity, GetNormal());
        // Any depth component is dropped to keep motion in the XY plane; if that leaves a zero
        // vector, the normal itself is returned instead.
        if (reflection.z != 0)
        {
            reflection.z = 0;
            if (reflection.sqrMagnitude == 0)
            {
                print("反射ベクターの長さがゼロだぞ！！！！直しておくぞ！！バットより");
                reflection = GetNormal();
            }
        }
        return reflection;
    }

    //Batの法線を返す
    public Vector3 GetNormal()
    {
        // The normal lies in the XY plane at the bat's angle: 0 degrees gives (0, 1, 0) and 130
        // gives about (0.766, -0.643, 0). Sine and cosine already give unit length, so normalizing
        // does not change it.
        float rotation = pRotation;
        rotation *= Mathf.Deg2Rad;
        Vector3 normal = new Vector3(Mathf.Sin(rotation), Mathf.Cos(rotation), 0).normalized;

        return normal;
    }

    //レーザーに進入してきた、または出ていった
    public void LazerHit(bool theHit)
    {
        // Entering the laser captures the bat only while it is moving (GO or BACK); READY and STAY
        // ignore it.
        if(theHit)
        {
            if(pState_swing == GO || pState_swing == BACK)
            {
                pState_swing = LAZERGO;
            }
        }
        else
        {
            // Leaving the laser resumes GO if the button is held, keeping the current pRotateSpeed
            // because pOneTimeInit is not set; otherwise the bat returns.
            if(pState_swing == LAZERGO)
            {
                if(pButtonPressed)
                {
                    pState_swing = GO;
                }
                else
                {
                    pState_swing = BACK;
                }
            }
        }
    }

    //何かにぶつかった
    void OnTriggerEnter(Collider theOther)
    {
        // Colliders sit on child objects, so each script component is taken from the parent.
        switch(theOther.gameObject.tag)
        {
            case "Enemy":
                CS_Enemy enemy = theOther.gameObject.transform.parent.GetComponent<CS_Enemy>();
                if (enemy.state != CS_Enemy.DYING)
                {
                    bool swing = false;
                    Vector3 v;
                    // A moving bat (GO or BACK) sends the enemy along the bat normal as a swing;
                    // otherwise the enemy is pushed straight away from HomeBase.
                    if (pState_swing == GO || pState_swing == BACK)
                    {
                        swing = true;
                        v = GetNormal();
                    }
                    else
                    {
                        v = (enemy.transform.position - GameObject.Find("HomeBase").transform.position).normalized;
                    }
                    enemy.BatHit(v, swing);
                    gSoundMachine.PlaySE(SE_BallHit);
                }
                break;

            case "Animal":
                bool swingAnimal = false;
                Vector3 vAnimal;
                CS_Animal animal = theOther.gameObject.transform.parent.GetComponent<CS_Animal>();
                // For animals, any state except READY counts as a swing, including STAY and
                // LAZERGO, and sends the animal straight up.
                if (pState_swing != READY)
                {
                    swingAnimal = true;
                    vAnimal = Vector3.up;
                    //音出し
                    gSoundMachine.PlaySE(SE_BallHit);
                }
                else
                {
                    vAnimal = (animal.transform.position - GameObject.Find("HomeBase").transform.position).normalized;
                }
                animal.BatHit(vAnimal, swingAnimal);

                break;

            case "Planet":
                //バットをふっていなかったら無視
                if (pState_swing != READY)
                {
                    CS_Planet planet = theOther.gameObject.transform.parent.GetComponent<CS_Planet>();
                    // Only approaching planets react, but the hit sound plays for any planet
                    // touched while the bat is not at rest.
                    if (planet.state == CS_Planet.APPROACHING)
                    {
                        planet.BatHit();
                    }
                    //音出し
                    gSoundMachine.PlaySE(SE_BallHit);
                }
                break;
        }
    }

    void OnDestroy()
    {
        // Drops the clip references when the bat is destroyed.
        SE_Swing = null;
        SE_BallHit = null;
    }
}
