/*
 * An enemy that flies toward the player and explodes on contact, dealing feiLeiDamage. It either
 * drifts downward while hovering, or flies straight along its local x axis until it is focused.
 * Start records the spawn position, picks a spin axis and starts a timer that sets focused after
 * focusTime. Hovering ends when the enemy sinks below hoveringLimitY or when StartAttacking is
 * called. From then on, once focused, it steers at the player and blinks between red and green
 * materials.
 */
using UnityEngine;
using System.Collections;

public class UFOFeiLei : Enemy {

    public bool hovering;
    public HoveringType hoveringType;
	public float hoveringSpeed = 50.0f;
    public float hoveringShiftSpeed;
	public float hoveringShiftLength = 100.0f;
    public float hoveringLimitY;
    /// <summary>
    /// The sign of the horizontal drift along z, either +1 or -1; it flips at each edge of the
    /// swing.
    /// </summary>
    float hoveringDir = 1;

    public float feiLeiDamage = 1000.0f;
    public float turnRate = 1.0f;
    public float explosionDistance = 50.0f;
    public float rollingSpeed = 180.0f;
    public float changeMatInterval = 0.5f;
    public Material greenFeiLeiMat;
    public Material redFeiLeiMat;   
    public Transform rollingObject;
    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so this is 0, 1 or 2, one value per
    /// spin axis.
    /// </summary>
    int rollType;
    public GameObject feileiGlow;
    bool focused;
    float lastChangeMatTime;
    bool redMat;
    Vector3 initPos;

	void Start () {
        initPos = transform.position;
        rollType = Random.Range(0, 3);
        feileiGlow.active = false;
        StartCoroutine(WaitAndFocus());
	}

    IEnumerator WaitAndFocus()
    {
        yield return new WaitForSeconds(focusTime);
        focused = true;
        // A hovering enemy still becomes focused here, but its glow waits until hovering ends.
        if ((!hovering) && enabled)
        {
            attackStarted = true;
            Glow();
        }
    }

    void Glow()
    {
        rollingObject.renderer.material = redFeiLeiMat;
        feileiGlow.active = true;
        redMat = true;
        // Resetting the timer keeps the red material on for a full changeMatInterval before the
        // first switch.
        lastChangeMatTime = Time.time;
    }

	void Update () {
        float dis = (m_player.transform.position - this.transform.position).magnitude;
        // The distance check runs before any movement each frame, so a hovering or unfocused enemy
        // still explodes when it is close.
        if (dis < explosionDistance)
        {
            Die();
            shootdown = false;
            m_player.ShotByEnemy(feiLeiDamage);
        }
        else
        {
            if (hovering)
            {
                if (this.transform.position.y < hoveringLimitY)
                {
                    Glow();
                    hovering = false;
                    attackStarted = true;
                    return;
                }
                if (hoveringType == HoveringType.Horizontal)
                {
                    float z = transform.position.z + hoveringDir * hoveringShiftSpeed * Time.deltaTime;
                    if (z - initPos.z > hoveringShiftLength / 2.0f)
                    {
                        // Reflects the overshoot back inside the range: with initPos.z 0 and
                        // length 100, a step to z 53 overshoots by 3 and becomes 47.
                        z -= 2 * (z - initPos.z - hoveringShiftLength / 2.0f);
                        hoveringDir = -1;
                    }
                    else if (z - initPos.z < -hoveringShiftLength/2.0f)
                    {
                        z -= 2 * (z - initPos.z + hoveringShiftLength / 2.0f);
                        hoveringDir = 1;
                    }
                    
                    // The descent continues during the sideways swing, so the enemy eventually
                    // reaches hoveringLimitY.
                    this.transform.position = new Vector3(transform.position.x, transform.position.y - hoveringSpeed * Time.deltaTime, z);
                }
                else
                {
                    this.transform.position = new Vector3(transform.position.x, transform.position.y - hoveringSpeed * Time.deltaTime, transform.position.z);
                }
            }
            else
            {
                if (focused)
                {
                    // LookRotation points local +z at the player. The extra -90° turn about y
                    // points local +x at the player instead, which matches the Translate along x
                    // below.
                    Quaternion newQ = Quaternion.LookRotation(m_player.transform.position - this.transform.position) * Quaternion.AngleAxis(-90, Vector3.up);
                    // turnRate is a per-frame Lerp fraction that is not scaled by time; a value of
                    // 1 snaps straight to the player.
                    this.transform.rotation = Quaternion.Lerp(this.transform.rotation, newQ, turnRate);
                    this.transform.Translate(speed * Time.deltaTime, 0, 0);
                    if (Time.time - lastChangeMatTime > changeMatInterval)
                    {
                        if (redMat)
                        {
                            rollingObject.renderer.material = greenFeiLeiMat;
                            feileiGlow.active = false;
                            lastChangeMatTime = Time.time;
                            redMat = false;

                        }
                        else
                        {
                            rollingObject.renderer.material = redFeiLeiMat;
                            feileiGlow.active = true;
                            lastChangeMatTime = Time.time;
                            redMat = true;
                        }
                    }
                }
                else
                {
                    // Before focusing, the enemy keeps its current heading.
                    this.transform.Translate(speed * Time.deltaTime, 0, 0);
                }

            }
        }
        // The spin runs every frame, including the frame in which the enemy explodes.
        if (rollType == 0)
        {
            rollingObject.Rotate(Vector3.forward, rollingSpeed * Time.deltaTime);
        }
        else if( rollType == 1)
        {
            rollingObject.Rotate(Vector3.up, rollingSpeed * Time.deltaTime);
        }
        else
        {
            rollingObject.Rotate(Vector3.right, rollingSpeed * Time.deltaTime);
        }
        
	}

    public override bool StartAttacking()
    {
        // Returns true only on the call that ends hovering. Later calls, and calls on an enemy
        // that never hovered, return false.
        if (hovering)
        {
            Glow();
            hovering = false;
            attackStarted = true;
            return true;
        }
        return false;   
    }

}
