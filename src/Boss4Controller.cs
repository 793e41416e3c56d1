/*
 * Teleports an enemy along its path to fixed fractions of the path. Before each jump there is a 15
 * s wait and two horn flashes; then the enemy fades out, is parked off the path and reappears at
 * the next fraction with a fade-in. A background shader effect grows or shrinks around
 * _effectOrigin during each fade. Update takes the background material once its draw call exists
 * and then writes the effect's origin and size every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public class Boss4Controller : MonoBehaviour
{
    private RailPathProgress _enemyPathProgress;
    private GameObject _enemyVisuals;
    
    private Enemy _enemy;

    public TweenColor hornAnimation;

    private Material material;
    private int originPropId;
    private int sizePropId;
    private float _effectSize;
    private Vector3 _effectOrigin;

    /// <summary>
    /// Path progress fractions, used in order, one per jump.
    /// </summary>
    private float[] jumpPositions = new[]
    {
        0.15f, 0.3f, 0.39f, 0.56f, 0.7f, 0.8f, 0.9f, 0.999f
    };
    

    public void Start()
    {
        _enemy = GetComponentInParent<Enemy>();
        _enemyPathProgress = _enemy.pathProgress;
        _enemyVisuals = _enemy.visuals;
        _effectOrigin = transform.position;
        StartCoroutine(DoKeepTeleporting());
    }

    private IEnumerator DoKeepTeleporting()
    {
        foreach (float jumpPosition in jumpPositions)
        {
            yield return new WaitForSeconds(15.0f);
            
            hornAnimation.ResetToBeginning();
            hornAnimation.PlayForward();
            
            // Each horn flash is waited out for the tween's own duration, so the two flashes play
            // one after the other.
            yield return new WaitForSeconds(hornAnimation.duration);
        
            hornAnimation.ResetToBeginning();
            hornAnimation.PlayForward();
            
            yield return new WaitForSeconds(hornAnimation.duration);
            
            TweenAlpha.Begin(_enemyVisuals, 0.5f, 0f);
            StartCoroutine(TeleportAnimation(true));
            
            yield return new WaitForSeconds(0.5f);
            
            _enemy.PathMovementSuspended = true;
            // While movement is suspended the enemy waits at a fixed point off the path.
            _enemy.transform.position = new Vector3(2f, -2f, 0);

            yield return new WaitForSeconds(1.0f);
            
            _enemyPathProgress.SetTotalProgress(jumpPosition);
            // The path position is local to the monster spawner and is converted to world space so
            // the effect appears where the enemy reappears.
            _effectOrigin = WaveManager.Instance.MonsterSpawner.transform.TransformPoint(_enemyPathProgress.GetPosition());
            StartCoroutine(TeleportAnimation(false));

            yield return new WaitForSeconds(0.5f);
            
            _enemy.PathMovementSuspended = false;
            TweenAlpha.Begin(_enemyVisuals, 0.5f, 1f);
        }
        yield return null;
        // After the last jump, progress is set to 1.2, past the end of the path.
        _enemyPathProgress.SetTotalProgress(1.2f);
    }

    public IEnumerator TeleportAnimation(bool fadingOut)
    {
        TimeSpan animationDuration = TimeSpan.FromSeconds(1.5);
        TimeSpan animationPassed = TimeSpan.Zero;
        SoundsManager.Instance.PlayOneShot("TimeSlowDown");
        while (animationPassed < animationDuration)
        {
            // The factor is taken before the time is added, so it runs from 0 toward 2 over 1.5 s;
            // at 0.75 s the factor is 1, giving size 1 when fading out and 0 when fading in. The
            // last value stays after the loop ends.
            float factor = (float)(animationPassed.TotalSeconds / animationDuration.TotalSeconds) * 2f;
            animationPassed = animationPassed.Add(TimeSpan.FromSeconds(Time.deltaTime));
            _effectSize = fadingOut ? factor : 1-factor;
            yield return null;
        }
    }

    public void Update()
    {
        // DoInit is retried every frame until the background's draw call exists.
        if (material == null)
            DoInit();
        
        if (material != null)
            DrawLandCorruption();
    }

    private void DoInit()
    {
        UIDrawCall call = ImmortalManager.Instance.Boss4Background.drawCall;
        if (call == null)
            return;
        
        originPropId = Shader.PropertyToID("_Origin");
        sizePropId = Shader.PropertyToID("_Size");
        material = call.dynamicMaterial;
    }
            
    private void DrawLandCorruption()
    {
        material.SetVector(originPropId, TranslatedPositionVector());
        material.SetFloat(sizePropId, _effectSize);
    }        

    private Vector2 TranslatedPositionVector()
    {
        float aspect = UICamera.currentCamera.aspect;
        // Divides x by the aspect ratio, then maps both axes from [-1, 1] to [0, 1] and shifts y
        // down by 0.1; origin (0, 0) becomes (0.5, 0.4).
        return new Vector2((_effectOrigin.x / aspect + 1f) / 2f, (_effectOrigin.y + 1f) / 2f - 0.1f);
    }
}
