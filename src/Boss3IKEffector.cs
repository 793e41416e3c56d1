/*
 * Moves one leg's IK target: its position is held in _forcedPosition and written back every frame,
 * so only SetPosition and the animation coroutines can move it. AnimatePosition steps the target
 * to a fixed offset from a given center, pushed out of a circular lake area, along an arc, then
 * plays a boom. AnimateCuriosity chains straight-line moves into a scripted sequence of smashes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss3IKEffector : MonoBehaviour
{
    public Vector3 legDesiredOffset;
    public Boss3LegBoom legBoom;
    
    /// <summary>
    /// The pinned position; AnimateLeg always starts from it, so each move continues from where the
    /// last one ended.
    /// </summary>
    private Vector3 _forcedPosition;
    
    public void SetPosition(Vector3 position)
    {
        _forcedPosition = position;
        transform.position = position;        
    }
    
    public IEnumerator AnimatePosition(Vector3 centerPosition)
    {
        Vector3 legTarget = centerPosition + legDesiredOffset;
        
        // check collision
        Vector3 lakeCenter = new Vector3(1f, -0.27f, 0);
        float lakeSize = 0.31f;

        // Pushes the target out of a circle of radius 0.31: each pass moves it 0.03 right plus
        // 0.02 away from the center. From the exact center, where normalized gives zero, the
        // distance goes 0.03, 0.08, 0.13 and reaches 0.33 after seven passes.
        while ((legTarget - lakeCenter).magnitude < lakeSize)
        {
            legTarget += new Vector3(0.03f, 0, 0) + (legTarget - lakeCenter).normalized * 0.02f;
        }

        yield return AnimateLeg(legTarget, TimeSpan.FromSeconds(2.5), true);
        legBoom.DoBoom();
    }
    
    private IEnumerator AnimateLeg(Vector3 targetPosition, TimeSpan duration, bool useUpArc = true)
    {
        Vector3 startPosition = _forcedPosition;
        TimeSpan totalTime = TimeSpan.Zero;
        while (totalTime <= duration)
        {
            totalTime += TimeSpan.FromSeconds(Time.deltaTime);
            // t can pass 1 on the last frame, and Vector3.Lerp clamps it, so the horizontal
            // position ends on the target; the sine arc adds up to 0.2 in height at t = 0.5.
            float t = (float)(totalTime.TotalSeconds / duration.TotalSeconds);
            Vector3 lerpPos = Vector3.Lerp(startPosition, targetPosition, t);
            Vector3 upArcPos = new Vector3(0, Mathf.Sin(t * Mathf.PI) * 0.2f, 0);
            _forcedPosition = useUpArc ? lerpPos + upArcPos : lerpPos;
            transform.position = _forcedPosition;
            yield return null;
        }
    }
    
    /// <summary>
    /// Rises with an arc above the target over 1.5 s, then does two sets of three straight 0.2 s
    /// smashes with a boom on each, lifts far above in 0.8 s, booms and slams down.
    /// </summary>
    public IEnumerator AnimateCuriosity(Vector3 targetPosition)
    {
        Vector3 aboveTarget = targetPosition + new Vector3(0.1f, 0.3f, 0f);
        Vector3 wayAboveTarget = targetPosition + new Vector3(0.2f, 0.5f, 0f);
        
        float smashDuration = 0.2f;
        yield return AnimateLeg(aboveTarget, TimeSpan.FromSeconds(1.5), true);
        
        yield return new WaitForSeconds(1.0f);
        
        for (int i = 0; i < 3; ++i)
        {
            yield return AnimateLeg(targetPosition, TimeSpan.FromSeconds(smashDuration), false);
            legBoom.DoBoom();
            yield return AnimateLeg(aboveTarget, TimeSpan.FromSeconds(smashDuration), false);
        }
        
        yield return new WaitForSeconds(1.0f);
        
        for (int i = 0; i < 3; ++i)
        {
            yield return AnimateLeg(targetPosition, TimeSpan.FromSeconds(smashDuration), false);
            legBoom.DoBoom();
            yield return AnimateLeg(aboveTarget, TimeSpan.FromSeconds(smashDuration), false);
        }
        
        yield return new WaitForSeconds(1.0f);
        
        yield return AnimateLeg(wayAboveTarget, TimeSpan.FromSeconds(smashDuration*4f), false);
        legBoom.DoBoom();
        yield return AnimateLeg(targetPosition, TimeSpan.FromSeconds(smashDuration), false);
    }

    void Update()
    {
        // Writing the pinned position every frame keeps the effector fixed in world space whatever
        // moves its parents.
        transform.position = _forcedPosition;
    }
}
