/*
 * Moves a 2D truck either as the player, under touch or keyboard input with a fuel budget, or as
 * an automatic opponent guided by raycasts against the OpponentPath layer. Awake caches the
 * rigidbody and wheel colliders, registers the touch truck in the static player field and starts
 * every truck paused until PauseExit is called. All driving happens in FixedUpdate, which does
 * nothing while paused or while a fail, level-complete or crash page is shown. Crash marks the
 * truck as crashed and, 0.2s later, explodes it by turning its wheels into free 3D rigidbodies.
 * Other screens stop and restart the engine sounds through stopAllSounds and playAllSounds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// FixedUpdate has branches only for touch and auto; any other value leaves the truck idle.
/// </summary>
public enum CONTROLS { touch, keyboard, steering, mouse, auto };

public class TruckController : MonoBehaviour
{
    /// <summary>
    /// Static handle to the touch-controlled truck, assigned in Awake; the crash and fail screens
    /// use it to stop sounds.
    /// </summary>
    public static TruckController player;

    public CONTROLS controlss;

    [Header("Player Properties")]
    public int Acceleration = 150;
    private Rigidbody2D rb;

    CircleCollider2D bkcol;
    CircleCollider2D frcol;
    private float forwardMul;
    /// <summary>
    /// Public, but each touch step overwrites it from input and then zeroes it at the end.
    /// </summary>
    public float TiltingMul;

    private MobileControls mc;
    /// <summary>
    /// Kept between 0 and 100 by play: drained only while the back wheel is grounded, and capped at
    /// 100 by RefillFuel.
    /// </summary>
    private float fuel = 100.0f;

    [Header("Opponent Properties")]
    public float MaxSpeed = 10.0f;
    public float MinSpeed;
    float aispeed;
    /// <summary>
    /// The last ground points found 5 units left and right of the opponent.
    /// </summary>
    Vector3[] aip = new Vector3[2];

    [Header("Effects")]
    public ParticleSystem fireEff1;
    public ParticleSystem fireEff2;
    public ParticleSystem DustEff;
    public bool isEnableFireEffect = true;

    private bool _iscrashed = false, _paused = false;

    public GameObject exp;

    public AudioSource idleAudio, accelAudio;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        bkcol = transform.FindChild("BackWheel").GetComponent<CircleCollider2D>();
        frcol = transform.FindChild("FrontWheel").GetComponent<CircleCollider2D>();
        // Only the touch truck looks up MobileControls, resets the fuel UI and becomes the static
        // player.
        if (controlss == CONTROLS.touch) {
            mc = FindObjectOfType<MobileControls>();
            mc.HideOutofFuelUI();
			mc.SetPlayerFuelGUI(fuel);
			player = this;
            
			if (mc == null) {
				Debug.LogError ("Mobile Controls Not Found");
			}
            
            
        }
        // Every truck starts paused, and FixedUpdate skips it until PauseExit clears _paused.
        Pause();
    }

    void OnEnable()
    {   if (controlss == CONTROLS.touch)
        {
            // The clips come from SoundManager.obj.source2clips: index 1 for the looping
            // acceleration source, which starts here, and index 0 for idle, which FixedUpdate
            // starts when the truck is slow.
            accelAudio = gameObject.AddComponent<AudioSource>();
            accelAudio.loop = true;
            accelAudio.playOnAwake = true;
            accelAudio.clip = SoundManager.obj.source2clips[1];
            accelAudio.volume = 1;
            accelAudio.Play();

            idleAudio = gameObject.AddComponent<AudioSource>();
            idleAudio.loop = true;
            idleAudio.playOnAwake = true;
            idleAudio.clip = SoundManager.obj.source2clips[0];
            idleAudio.volume = 1;
        }
    }

    public void stopAllSounds()
    {
        if (idleAudio) { idleAudio.Stop(); }
        if (accelAudio) { accelAudio.Stop(); }
        Debug.Log("-->> stop AllVehicle Sounds");
    }
    public void playAllSounds()
    {
        // When sound is muted, neither source is restarted.
        if (SoundManager.ismutesound)
            return;

        if (idleAudio) { idleAudio.Play();  }
        if (accelAudio) { accelAudio.Play(); }
        Debug.Log("-->> playAll AllVehicle Sounds");
    }

    List<GameObject> wheels;
    public void ExploidTruck()
    {
        // The explosion spawns 2 units below the truck and is destroyed after 3s.
        GameObject g = Instantiate(exp, transform.position - new Vector3(0, 2, 0), Quaternion.identity) as GameObject;
        Destroy(g, 3f);
        // Removes a WheelJoint2D from this object, then pushes the body upward with a force
        // applied 300 units below it, which also spins it.
        Destroy(GetComponent<WheelJoint2D>());
        rb.AddForceAtPosition(new Vector2(20f, 20000), new Vector2(transform.position.x, transform.position.y - 300));
        wheels = new List<GameObject>();
        // Collects every object named exactly "wheel" in the hierarchy, including this object
        // itself.
        GetWheels(gameObject);
        for (int i = 0; i < wheels.Count; i++)
        {
            wheels[i].AddComponent<MeshCollider>();
            // Each wheel is unparented and given a 3D MeshCollider and Rigidbody, then thrown
            // upward with random sideways and depth components: force scaled by 500 and torque by
            // 300.
            wheels[i].transform.parent = null;
            wheels[i].AddComponent<Rigidbody>();
            wheels[i].GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-1.0f, 1.0f), 1, Random.Range(-1.0f, 1.0f)) * 500);
            wheels[i].GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(-1.0f, 1.0f), 1, Random.Range(-1.0f, 1.0f)) * 300);
        }
    }
    void GetWheels(GameObject g)
    {
        if (g.name == "wheel")
        {
            wheels.Add(g);
        }
        for (int i = 0; i < g.transform.childCount; i++)
        {
            GetWheels(g.transform.GetChild(i).gameObject);
        }
    }

    public void Pause()
    {
        _paused = true;
        if (fireEff1)
            fireEff1.gameObject.SetActive(false);
        if (fireEff2)
            fireEff2.gameObject.SetActive(false);
        // Freezes rotation of the body the back wheel is attached to; PauseExit unfreezes it.
        bkcol.attachedRigidbody.freezeRotation = true;
    }

    public void FinishRace()
    {
        rb.velocity = Vector2.zero;
        Pause();
    }

    public void PauseExit()
    {
        _paused = false;
        bkcol.attachedRigidbody.freezeRotation = false;
    }

    public void Crash()
    {
        _iscrashed = true;
        // The camera stops at once. The explosion follows 0.2s later through Invoke by method
        // name.
        Invoke("ExploidTruck", 0.2f);
        CamFollower.obj.StopCam();
    }

    public void RefillFuel()
    {
        // For example, 75 + 40 = 115 is clamped to 100.
        fuel += 40;
        if (fuel > 100) fuel = 100;
    }

    /// <summary>
    /// True only while a UIManager exists and its fail, level-complete or crash page is active;
    /// with no UIManager the truck keeps running.
    /// </summary>
    bool anyPageActive()
    {
        bool active = false;
        if (UIManager.Instance && (UIManager.Instance.Fail.activeSelf ||
           UIManager.Instance.LevelComplete.activeSelf ||
           UIManager.Instance.Crash.activeSelf)) {

            active = true;
        }
        return (active);
    }

    void FixedUpdate()
    {
        if (_paused || anyPageActive())
            return;
        
        if (controlss == CONTROLS.auto)
        {
            // Two rays start 5 units up and 5 units to either side and look 50 units down, hitting
            // only the OpponentPath layer.
            Vector3 p1 = transform.position + new Vector3(-5, 5, 0);
            Vector3 p2 = transform.position + new Vector3(5, 5, 0);

            RaycastHit2D hit1 = Physics2D.Raycast(p1, Vector3.down, 50, 1 << LayerMask.NameToLayer("OpponentPath"));
            RaycastHit2D hit2 = Physics2D.Raycast(p2, Vector3.down, 50, 1 << LayerMask.NameToLayer("OpponentPath"));
            // A path hit within 7 units ahead resets speed to MinSpeed. While grounded, speed then
            // rises by 0.5 per step up to MaxSpeed; with MaxSpeed 10, speed goes from 0 to full in
            // 20 steps.
            RaycastHit2D hitfront = Physics2D.Raycast(transform.position, transform.right, 7, 1 << LayerMask.NameToLayer("OpponentPath"));

            if (hit1.collider != null)
            {
                Vector3 p = hit1.point;
                p.z = p1.z;
                aip[0] = p;
            }
            if (hit2.collider != null)
            {
                Vector3 p = hit2.point;
                p.z = p2.z;
                aip[1] = p;
            }

            if (hitfront.collider)
            {
                aispeed = MinSpeed;
            }

            if (hit1.collider != null)
            {
                // Ground probe: it starts just below the back wheel (radius + 0.05) and casts 0.2
                // units along the truck's down; any collider counts here. While grounded, velocity
                // is set directly along the truck's forward.
                Vector3 pp = bkcol.transform.position - transform.up * (bkcol.radius + 0.05f);
                RaycastHit2D hit = Physics2D.Raycast(pp, -transform.up, 0.2f);
                Debug.DrawRay(bkcol.transform.position - transform.up * (bkcol.radius + 0.01f), Vector3.down);
                if (hit.collider != null)
                {
                    aispeed += 0.5f;
                    aispeed = Mathf.Clamp(aispeed, 0, MaxSpeed);
                    rb.velocity = transform.right * aispeed;
                }
            }
            // Euler z runs 0–360. A z of 60–100 gets negative torque and 270–340 (a 20–90 degree
            // lean the other way) gets positive torque, both scaled by speed.
            if (transform.eulerAngles.z > 60)
            {
                if (transform.eulerAngles.z < 100)
                {
                    rb.AddTorque(-rb.velocity.magnitude * 10);
                    print("angle change1");
                }
            }
            if (transform.eulerAngles.z > 270)
            {
                if (transform.eulerAngles.z < 340)
                {
                    rb.AddTorque(rb.velocity.magnitude * 10);
                    print("angle change2");
                }
            }
            // Stuck check: after 51 consecutive steps with x velocity at most 0.01, rotation is
            // reset and the truck is lifted 3 units.
            if (rb.velocity.x <= 0.01f)
            {
                autocounter++;
                if (autocounter > 50)
                {
                    print("Opponent RESSETTED");
                    transform.eulerAngles = Vector3.zero;
                    transform.position = transform.position + new Vector3(0, 3, 0);
                    autocounter = 0;
                }
            }
            else
            {
                autocounter = 0;
            }
        }
        else if (controlss == CONTROLS.touch)
        {
            // When out of fuel or crashed, input is zeroed and the fire effects hidden each step.
            // Running dry before the player finishes shows the out-of-fuel UI and pauses, which
            // ends further steps.
            if (fuel <= 0 || _iscrashed)
            {
                if (fireEff1.gameObject.activeInHierarchy)
                { fireEff1.gameObject.SetActive(false); fireEff2.gameObject.SetActive(false); }
                forwardMul = 0;
                TiltingMul = 0;
                if (fuel <= 0 && !GameManager.PlayerFinished)
                { mc.ShowOutofFuelUI(); _paused = true; }
                return;
            }
            // Probes under both wheels start radius + 0.05 below each wheel and cast 0.2 units
            // along the truck's down.
            Vector3 pp1 = bkcol.transform.position - transform.up * (bkcol.radius + 0.05f);
            RaycastHit2D hit1 = Physics2D.Raycast(pp1, -transform.up, 0.2f);

            Vector3 pp2 = frcol.transform.position - transform.up * (frcol.radius + 0.05f);
            RaycastHit2D hit2 = Physics2D.Raycast(pp2, -transform.up, 0.2f);
            // While mouse button 0 is held, MobileControls supplies throttle and lean; otherwise
            // the Vertical and Horizontal axes do.
            if (Input.GetMouseButton(0))
            {
                if (mc != null)
                {
                    forwardMul = mc.GetAcc();
                    TiltingMul = mc.GetLean();
                }
            }
            else
            {
                forwardMul = Input.GetAxis("Vertical");
                TiltingMul = Input.GetAxis("Horizontal");
            }
            // Drive force, fuel use and dust apply only while the back wheel is grounded.
            if (hit1.collider != null)
            {
                rb.transform.GetComponent<Rigidbody2D>().AddForce(transform.right * forwardMul * Acceleration );
                if (forwardMul > 0)
                {
                    // Drain is 0.07 per step per unit of throttle in either direction, plus 0.005
                    // when throttle is near zero. Full throttle costs 0.07 per step, so 100 fuel
                    // lasts about 1429 grounded steps.
                    fuel -= forwardMul * 0.07f;
                    if (forwardMul <= 0.05f)
                    {
                        fuel -= 0.005f;
                    }
                    mc.SetPlayerFuelGUI(fuel);
                }
                else
                {
                    fuel -= forwardMul * -0.07f;
                    if (forwardMul > -0.05f)
                    {
                        fuel -= 0.005f;
                    }
                    mc.SetPlayerFuelGUI(fuel);
                }

                if (rb.velocity.magnitude > 5)
                {
                    // Dust follows speed above 5 (speed 8 gives 160) and stays at 15 otherwise.
                    DustEff.emissionRate = rb.velocity.magnitude * 20;
                }
                else
                {
                    DustEff.emissionRate = 15;
                }
            }
            else
            {
                // Airborne, throttle instead applies torque to the back wheel's body: -100 per
                // unit of throttle.
                bkcol.transform.GetComponent<Rigidbody2D>().AddTorque(-100 * forwardMul);
            }
            // Pitch is speed × 0.2, capped at 1 and set to 0 below 0.3. Speed 10 gives 1, speed 4
            // gives 0.8 and speed 1 gives 0.
            currentSpeed = rb.velocity.magnitude * 0.2f;
            pitch = currentSpeed;
            if (pitch > 1f)
            {
                pitch = 1f;
            }
            else if (pitch < 0.3f)
            {
                pitch = 0f;
            }

            accelAudio.pitch = pitch;

            // Idle plays only when pitch is 0 and speed is under 1.5; any non-zero pitch stops it.
            if (pitch > 0 && idleAudio.isPlaying)
            {
                idleAudio.Stop();
            }
            else if (!idleAudio.isPlaying)
            {
                if (rb.velocity.magnitude < 1.5f)
                {
                    idleAudio.Play();
                }
            }

            if (forwardMul > 0 && isEnableFireEffect)
            {
                fireEff1.gameObject.SetActive(true);
                fireEff2.gameObject.SetActive(true);
            }
            else
            {
                fireEff1.gameObject.SetActive(false);
                fireEff2.gameObject.SetActive(false);
            }

            // Lean input rotates the body only while at least one wheel is off the ground.
            if (hit1.collider == null || hit2.collider == null)
                rb.angularVelocity -= TiltingMul * 15;

            // Damps velocity by 1% per step. Throttle and lean are cleared, so every step needs
            // fresh input.
            rb.velocity *= 0.99f;
            TiltingMul = 0;
            forwardMul = 0;
        }
    }
    /// <summary>
    /// Counts consecutive stuck steps for the opponent reset.
    /// </summary>
    int autocounter;
    float pitch;
    float currentSpeed;
}
