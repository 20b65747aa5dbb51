/*
 * Walks a character along a list of waypoints, either getting on (inGetOnState) or getting off.
 * WalkToTarget stores the points, picks a start index, places the character and computes walkTime,
 * optionally starting the walk; Update then turns toward walkPoints[nowPoint], moves forward,
 * eases its height toward ground sampled through SetGroundPosition and advances nowPoint near each
 * point. Passing the last point, or SkipWalk, calls FinishWalkToTarget, which hides, shrinks or
 * tweens the character onto the last point's pose and posts "FreshGoodCount". Walk and stand clips
 * are picked at random, each walk clip carrying its own speed.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Dance people.
/// </summary>
public class DancePeople : MonoBehaviour
{
    public Transform[] walkPoints;
    public int nowPoint;
    public string[] standClipNames = new string[]{"IdleStand"};
    public string[] walkClipNames = new string[]{"IdleWalk"};
    /// <summary>
    /// Forward speed per walk clip, indexed like walkClipNames; PlayWalk copies the entry for the
    /// picked clip into walkForwardSpeed, so both arrays need the same length.
    /// </summary>
    public float[] walkClipForwardSpeed = new float[]{ 1f };
    public int currentClipIndex = -1;

    public bool walkToTarget;
    public bool disableObjectWhenFinishGetOn;
    public LayerMask groundLayer;
    public bool inGetOnState = true;
    public float walkTime;
    public bool disableObjectWhenFinishGetOff=true;
    public int groundDetectOffset = 1;

    public float walkForwardSpeed = 1;
    public float walkUpSpeed = 0.5f;
    /// <summary>
    /// Look-ahead time for ground sampling: the probe ahead of the character sits walkForwardSpeed
    /// * detectAdvanceTime away, e.g. 1 * 0.5 = 0.5 units.
    /// </summary>
    public float detectAdvanceTime = 0.5f;
    public float rotationLerpSpeed = 500;
    public float thresholdCloseValue = 0.3f;
    public Vector3 newTargetPosition;
    public Vector3 forwardTargetPoisiton;
    public Vector3 currentDistanceVector;
    public bool isSwat;

    public Collider rayCastCollider;

  

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        
        PlayStand();


    }

    /// <summary>
    /// Calutes when the distance finished. 
    /// </summary>
    public float CaculateWalkTime()
    {
        // Sums horizontal path length from the current position through each remaining waypoint
        // and divides by walkForwardSpeed; legs of 3 and 4 units at speed 1 give walkTime 7. The
        // speed used is the one in place now, which PlayWalk later replaces.
        float currentDistance = 0;
        Vector3 distancevector=Vector3.zero;
        for (int i = nowPoint; i < walkPoints.Length; i++)
        {
            if (i==nowPoint)
            {
                distancevector = walkPoints[i].position - transform.position;
            }
            else
            {
                distancevector = walkPoints[i].position - walkPoints[i-1].position;
            }
            distancevector.y = 0;
            currentDistance += distancevector.magnitude;
        }
        walkTime = currentDistance / walkForwardSpeed;
        return walkTime;
    }

    /// <summary>
    /// Walks to target.
    /// </summary>
    /// <param name="points">Points.</param>
    /// <param name="isGetIn">If set to <c>true</c> is get in.</param>
    /// <param name="startWalk">If set to <c>true</c> start walk.</param>
    public void WalkToTarget(Transform[] points, bool isGetIn, bool startWalk)
    {
        walkPoints = points;
        inGetOnState = isGetIn;
        if (isGetIn)
        {
            // On get-on, a character on the positive local x side of the last waypoint (and not
            // isSwat) starts from the index in busRoadInfo.inverseGetInPointCount without being
            // moved; otherwise it is placed at the first waypoint's x and z and dropped onto the
            // ground.
            if ((walkPoints [walkPoints.Length - 1].InverseTransformPoint (transform.position).x > 0) && !isSwat) {
                nowPoint = CarParkGameRule.instanse.busRoadInfo.inverseGetInPointCount;
            } else {
                nowPoint = 0;
                transform.position=new Vector3 (walkPoints[0].position.x,transform.position.y,walkPoints[0].position.z);
                transform.position = GetGroundPosition (transform.position);
                if (!inGetOnState) {
                    transform.rotation = walkPoints [nowPoint].rotation;
                    nowPoint++;
                }
            }
        }
        else
        {
            nowPoint = 0;
            transform.position=new Vector3 (walkPoints[0].position.x,transform.position.y,walkPoints[0].position.z);
            transform.position = GetGroundPosition (transform.position);
            // When getting off, the character takes the first waypoint's rotation and nowPoint
            // moves to 1, so it heads for the second point straight away.
            if (!inGetOnState) {
                transform.rotation = walkPoints [nowPoint].rotation;
                nowPoint++;
            }
        }
       

        CaculateWalkTime();
            
        // With startWalk false the character is positioned and timed but stays idle until
        // StartWalkToTarget is called.
        if (startWalk)
        {
            StartWalkToTarget();
        }
    }

    /// <summary>
    /// Skips the walk.
    /// </summary>
    public void SkipWalk()
    {
        // Only acts during a walk; jumps to the end with a 0.1 second tween and an immediate stand
        // clip.
        if (walkToTarget)
        {
            FinishWalkToTarget(0.1f, true);
        }
    }

    /// <summary>
    /// Starts the walk to target.
    /// </summary>
    public void StartWalkToTarget()
    {
        walkToTarget = true;
        PlayWalk(false);
        this.gameObject.SetActive(true);
        if (!disableObjectWhenFinishGetOn)
        {
            transform.localScale = Vector3.one;

        }


    }

    /// <summary>
    /// Plaies the walk.
    /// </summary>
    [ContextMenu("PlayWalk")]
    public void PlayWalk()
    {
        PlayWalk(true);
    }
    public void PlayWalk(bool crossFade)
    {
        if (crossFade)
        {
            GetComponent<Animator>().CrossFade(GetRandomWalk(out currentClipIndex), 0.1f);
        }
        else
        {
            GetComponent<Animator>().Play(GetRandomWalk(out currentClipIndex));
        }
        walkForwardSpeed = walkClipForwardSpeed[currentClipIndex];
        
    }

    /// <summary>
    /// Finishs the walk to target.
    /// </summary>
    /// <param name="crossFadeTime">Cross fade time.</param>
    void FinishWalkToTarget(float crossFadeTime, bool withoutTween)
    {
        walkToTarget = false;
        // A character that has finished getting on is either deactivated or shrunk to 0.01 scale,
        // depending on disableObjectWhenFinishGetOn.
        if (inGetOnState)
        {
            if (disableObjectWhenFinishGetOn)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                transform.localScale = Vector3.one * 0.01f;
            }
        }
        newTargetPosition = GetGroundPosition(walkPoints[walkPoints.Length - 1].position);

        // A finished get-off is shrunk when disableObjectWhenFinishGetOff is set; otherwise the
        // character is tweened onto the last waypoint's grounded position and rotation.
        if (disableObjectWhenFinishGetOff && !inGetOnState)
        {
            transform.localScale = Vector3.one * 0.01f;
        }
        else if (withoutTween)
        {
            // SetUpdate(true) runs these DOTween tweens on unscaled time, so they still finish
            // while Time.timeScale is 0.
            transform.DOMove(newTargetPosition, crossFadeTime).SetUpdate (true);
            transform.DORotate(walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate (true);
            PlayStand();
        }
        else
        {
            transform.DOMove(newTargetPosition, crossFadeTime).SetUpdate (true);
            transform.DORotate(walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate (true);
            PlayStand(crossFadeTime);
        }
        NotificationCenter.DefaultCenter.PostNotification(this, "FreshGoodCount"); 
    }

    /// <summary>
    /// Plaies the stand.
    /// </summary>
    /// <param name="crossFadeTime">Cross fade time.</param>
    private void PlayStand(float crossFadeTime)
    {
            GetComponent<Animator>().CrossFade(GetRandomStand(out currentClipIndex), crossFadeTime);
    }

    /// <summary>
    /// Plaies the stand.
    /// </summary>
    [ContextMenu("PlayStand")]
    private void PlayStand()
    {
        GetComponent<Animator>().Play(GetRandomStand(out currentClipIndex));
    }

    /// <summary>
    /// Gets the random state.
    /// </summary>
    /// <returns>The random state.</returns>
    /// <param name="clips">Clips.</param>
    /// <param name="index">Index.</param>
    public string GetRandomState(string[] clips, out int index)
    {
        // Draws from 0 to clips.Length * 100 - 1 and wraps it; with two clips, Random.Range(0,
        // 200) yields 0..199 and % 2 gives 0 or 1.
        index = Random.Range(0, clips.Length * 100) % clips.Length;
        return clips[index];
    }

    /// <summary>
    /// Gets the random stand.
    /// </summary>
    /// <returns>The random stand.</returns>
    /// <param name="index">Index.</param>
    public string GetRandomStand(out int index)
    {
        return GetRandomState(standClipNames, out index);
    }

    /// <summary>
    /// Gets the random walk.
    /// </summary>
    /// <returns>The random walk.</returns>
    /// <param name="index">Index.</param>
    public string GetRandomWalk(out int index)
    {
        return GetRandomState(walkClipNames, out index);
    }

    /// <summary>
    /// Sets the speed.
    /// </summary>
    private void SetSpeed()
    {
        GetComponent<Animator>().speed = 1;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if (walkToTarget)
        {
            // Faces the waypoint only to read its yaw, then restores the old rotation and turns
            // toward that yaw by at most rotationLerpSpeed degrees per second (500 * 0.02 s = 10
            // degrees per frame at 50 fps), keeping the body upright.
            Quaternion tempRotation = transform.rotation;
            transform.forward = walkPoints[nowPoint].position - transform.position;
            Vector3 tempEuler = new Vector3(0, transform.eulerAngles.y, 0);
            transform.rotation = tempRotation;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(tempEuler), rotationLerpSpeed * Time.deltaTime);
            transform.Translate(0, 0, walkForwardSpeed * Time.deltaTime);
            currentDistanceVector = transform.position - walkPoints[nowPoint].position;
            currentDistanceVector.y = 0;
            // Far from the waypoint, ground is sampled here and one look-ahead step ahead and the
            // higher height wins, so the character starts rising before an upward slope; near it,
            // the waypoint's own ground height is the target.
            if (currentDistanceVector.magnitude > walkForwardSpeed * detectAdvanceTime)
            {
                newTargetPosition = GetGroundPosition(transform.position);
                forwardTargetPoisiton = GetGroundPosition(transform.position + transform.forward * walkForwardSpeed * detectAdvanceTime);
                if (forwardTargetPoisiton.y > newTargetPosition.y)
                {
                    newTargetPosition.y = forwardTargetPoisiton.y;
                }
            }
            else
            {
                newTargetPosition = GetGroundPosition(walkPoints[nowPoint].position);
            }

            // A dead band of walkUpSpeed * 0.05 (0.025 with the default 0.5) keeps the height from
            // jittering; outside it the character moves vertically at walkUpSpeed per second.
            if (transform.position.y > newTargetPosition.y + walkUpSpeed * 0.05f)
            {
                transform.Translate(0, -walkUpSpeed * Time.deltaTime, 0);
            }
            else if (transform.position.y < newTargetPosition.y - walkUpSpeed * 0.05f)
            {
                transform.Translate(0, walkUpSpeed * Time.deltaTime, 0);
            }

            if (!isSwat)
            {
                if (inGetOnState)
                {
                    if (nowPoint == walkPoints.Length - 1)
                    {
                        if(currentDistanceVector.magnitude <= SoundsStmosphere.Instance.getOnDistanceOffset)
                        {
                            
                        }
                    }
                }
                else
                {
                    // While getting off and heading to the second waypoint, get-off sounds play on
                    // frames where the character is at least getOffDistanceOffset from the first
                    // point, measured horizontally.
                    if (nowPoint == 1)
                    {
                        Vector3 v3 = transform.position - walkPoints[nowPoint - 1].position;
                        v3.y = 0;
                        if (v3.magnitude >= SoundsStmosphere.Instance.getOffDistanceOffset)
                        {
                            SoundsStmosphere.Instance.PlayRandomGetOffSounds();
                        }
                    }
                }
            }

            // Reaching a waypoint advances nowPoint; past the last one the walk finishes with a
            // 0.5 second tween and crossfade, otherwise get-on walks check the next point for an
            // uphill clip.
            if (currentDistanceVector.magnitude < thresholdCloseValue)
            {
               
                nowPoint++;
                if (nowPoint == walkPoints.Length)
                {
                    FinishWalkToTarget(0.5f, false);
                }
                else if (inGetOnState)
                {
                    CheckUpHillState();
                }
            }
        }
    }

    private void CheckUpHillState()
    {
        // Waypoints whose name contains "UphillWalk" switch to that animator state without
        // changing walkForwardSpeed; any other point picks a new random walk clip and its speed.
        if (walkPoints[nowPoint].name.Contains("UphillWalk"))
        {
            GetComponent<Animator>().CrossFade("UphillWalk", 0.5f);
        }
        else
        {
            PlayWalk();
        }
    }

    /// <summary>
    /// Gets the ground position.
    /// </summary>
    /// <returns>The ground position.</returns>
    /// <param name="sourcePosition">Source position.</param>
    public Vector3 GetGroundPosition(Vector3 sourcePosition)
    {
        return SetGroundPosition.GetGroundPosition(sourcePosition, groundDetectOffset, groundLayer);
    }

    /// <summary>
    /// Determines whether this instance has get on.
    /// </summary>
    /// <returns><c>true</c> if this instance has get on; otherwise, <c>false</c>.</returns>
    public bool HasGetOn()
    {
        // True when waypoints exist and the character is either not walking or on a get-off path,
        // whether that walk is running or done.
        if (walkPoints.Length > 0)
        {
            if (!walkToTarget || !inGetOnState)
            {
                return true;
            }

            
        }
        return false;
    }

    /// <summary>
    /// Determines whether this instance has get off.
    /// </summary>
    /// <returns><c>true</c> if this instance has get off; otherwise, <c>false</c>.</returns>
    public bool HasGetOff()
    {
        if (walkPoints.Length > 0 && !walkToTarget && !inGetOnState)
        {
            return true;
        }
        return false;
    }

}
