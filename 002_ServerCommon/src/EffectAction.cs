/*
 * Drives a spawned effect object over its lifetime. setEffectAction starts the clock and sets the
 * play time, and nothing happens in Update until it has been called. After the play time passes,
 * Update ends the effect once. After Move_ThrowTime, it steers the object toward TargetObject as a
 * missile or pushes it along its forward axis. setEffectMove and setEffectMissile set up that
 * motion. Ending detaches a linked effect from its parent, then destroys it now or after a delay,
 * or only stops its emission, depending on the animation or particle component it carries.
 */
using UnityEngine;
using System.Collections;

public class EffectAction : MonoBehaviour
{
    private bool IsEffectStart;

    /// <summary>
    /// 이펙트 종료 처리
    /// </summary>
    private bool IsEffectEndSetting;

    /// <summary>
    /// 붙어있는개체인지 체크
    /// </summary>
    private bool IsLink;

    private bool IsMoveObject;

    /// <summary>
    /// 미사일이펙트개체인지 체크
    /// </summary>
    private bool IsMissileObject;

    /// <summary>
    /// 회전하지않도록 회전값 초기화
    /// </summary>
    private bool IsRotationLock;

    /// <summary>
    /// 유도형 미사일 여부
    /// </summary>
    private bool IsChaseMissile;

    /// <summary>
    /// 한번만 Hit 되는거
    /// </summary>
    private bool IsOneShotObject;

    // 이펙트 시작 시간
    private float Effect_StartTime;

    // 이펙트가 끌때까지 시간
    private float Effect_EndTime;

    // 날아가는 시간
    private float Move_ThrowTime;

    // 날아가는 속도
    private float Move_Speed;

    // 멈추는 파워
    private float Stop_Power;

    // 현재 속도
    private float Current_Speed;

    /// <summary>
    /// 깜박임방지 Plus Material
    /// </summary>
    private int RenderQueue = 1;

    private Transform EffectTransform;

    /// <summary>
    /// 타겟 개체
    /// </summary>
    private GameObject TargetObject;

    /// <summary>
    /// 파티클 이펙트가 삭제되기 까지 대기 시간
    /// </summary>
    public float ParticleDestroyTime = 0.5f;

    void Awake()
    {
        IsEffectStart = false;
        IsEffectEndSetting = false;
        IsMissileObject = false;
        IsMoveObject = false;
        IsRotationLock = false;
        IsChaseMissile = false;
        IsOneShotObject = false;
        EffectTransform = transform;

        if (EffectTransform.renderer != null)
        {
            // Draws this renderer one queue slot after its material's value. Reading
            // renderer.material gives this object its own material instance, so other users of the
            // shared material are unchanged.
            EffectTransform.renderer.material.renderQueue += RenderQueue;
        }

        TargetObject = null;
    }

    void Update()
    {
        if (!IsEffectStart)
            return;

        // The IsEffectEndSetting flag makes setEffectEnd run once, although the time test stays
        // true on every later frame. For example, a play time of 2 started at t=10 ends on the
        // first frame after t=12.
        if (Time.time - Effect_StartTime > Effect_EndTime && !IsEffectEndSetting)
        {
            setEffectEnd();
        }

        if (IsRotationLock)
        {
            transform.rotation = Quaternion.identity;
        }

        // Motion waits for the throw time. Missile mode wins over plain movement, and a missile
        // that loses its target switches to plain movement.
        if (Time.time - Effect_StartTime > Move_ThrowTime)
        {
            if (IsMissileObject)
            {
                UpdateMissileObject();
            }
            else if (IsMoveObject)
            {
                UpdateMoveObject();
            }
        }
    }

    void OnDisable()
    {
        // Effects whose root object's name contains "MainLobby" are destroyed when disabled.
        if (gameObject.transform.root.name.Contains("MainLobby"))
        {
            Destroy(gameObject);
        }
    }

    public void setEffectAction(float _Effect_PlayTime, bool _IsLink)
    {
        Effect_StartTime = Time.time;
        Effect_EndTime = _Effect_PlayTime;
        IsLink = _IsLink;

        IsEffectStart = true;
        IsEffectEndSetting = false;
    }

    public void setEffectMove(bool _IsMoveObject, float _ThrowTime, float _MoveSpeed, float _StopPower, float v_angle, float h_angle)
    {
        IsMoveObject = _IsMoveObject;
        Move_ThrowTime = _ThrowTime;
        Move_Speed = _MoveSpeed;
        Current_Speed = _MoveSpeed;
        Stop_Power = _StopPower;

        if (_IsMoveObject)
        {
            // h_angle is added to the X (pitch) Euler angle and v_angle to the Y (yaw) angle, and
            // Z is kept.
            float h_angle_t = EffectTransform.eulerAngles.x + h_angle;
            float v_angle_t = EffectTransform.eulerAngles.y + v_angle;
            EffectTransform.rotation = Quaternion.Euler(new Vector3(h_angle_t, v_angle_t, EffectTransform.eulerAngles.z));
        }
    }

    public void setEffectMissile(GameObject _TargetObject, bool _IsChaseMissile, bool _IsOneShotMissile)
    {
        IsMissileObject = true;
        TargetObject = _TargetObject;
        IsChaseMissile = _IsChaseMissile;
        IsOneShotObject = _IsOneShotMissile;
    }

    /// <summary>
    /// Unlike the other overload, this one also sets the motion values, but it leaves
    /// IsOneShotObject as it was.
    /// </summary>
    public void setEffectMissile(GameObject _TargetObject, float _ThrowTime, float _MoveSpeed, float _StopPower, bool _IsChaseMissile)
    {
        IsMissileObject = true;
        TargetObject = _TargetObject;
        Move_ThrowTime = _ThrowTime;
        Move_Speed = _MoveSpeed;
        Current_Speed = _MoveSpeed;
        Stop_Power = _StopPower;
        IsChaseMissile = _IsChaseMissile;
    }

    public void SetRotationLock()
    {
        IsRotationLock = true;
    }

    void setEffectEnd()
    {
        IsEffectEndSetting = true;

        // With an Animation component, the effect is stopped and destroyed at once.
        if (animation != null)
        {
            if (IsLink)
            {
                EffectTransform.parent = null;
                IsLink = false;
            }
            animation.Stop();
            Destroy(gameObject);
        }
        else if (gameObject.particleEmitter != null)
        {
            if (IsLink)
            {
                EffectTransform.parent = null;
                IsLink = false;
            }
            // Only emission stops here. This branch neither destroys the object nor starts
            // checkAlive.
            gameObject.particleEmitter.emit = false;
        }
        // particle 이고 link 된 상위 엔진이 Animation 으로 구동되는 개체인 경우
        else if (gameObject.particleSystem != null)
        {
            gameObject.particleSystem.enableEmission = false;
            // The parent link is kept until checkAlive detaches and destroys the object after
            // ParticleDestroyTime.
            StartCoroutine(checkAlive());
        }
        else
        {
            if (IsLink)
            {
                EffectTransform.parent = null;
                IsLink = false;
            }
            Destroy(gameObject);
        }
    }

    void UpdateMissileObject()
    {
        if (TargetObject == null)
        {
            // From the next frame the effect keeps flying straight as a plain moving object.
            IsMissileObject = false;
            IsMoveObject = true;
            Debug.Log("Missile Target Disappear");
            return;
        }

        if (IsChaseMissile)
        {
            // The turn rate grows with time since launch. At the throw time the factor is 1, one
            // second later it is 4, so homing tightens as the flight goes on.
            float t_Dam = (Time.time - Effect_StartTime - Move_ThrowTime) * 3 + 1f;

            Quaternion t_LookRotation = Quaternion.LookRotation(TargetObject.transform.position - EffectTransform.position);
            EffectTransform.rotation = Quaternion.Slerp(EffectTransform.rotation, t_LookRotation, Time.deltaTime * t_Dam);
        }
        else
        {
            EffectTransform.LookAt(TargetObject.transform.position);
        }

        // Speed moves toward zero by Stop_Power on each frame and keeps its sign, stopping at
        // zero. For example, speed 10 with power 0.5 gives 9.5, then 9.0, and so on.
        if (Move_Speed < 0)
        {
            Current_Speed += Stop_Power;
            if (Current_Speed >= 0)
                Current_Speed = 0f;
        }
        else
        {
            Current_Speed -= Stop_Power;
            if (Current_Speed <= 0)
                Current_Speed = 0f;
        }

        // Multiplying by Time.deltaTime makes Current_Speed a distance per second.
        EffectTransform.position += EffectTransform.forward * Current_Speed * Time.deltaTime;

        if (IsOneShotObject)
        {
            float NowDis = Vector3.Distance(EffectTransform.position, TargetObject.transform.position);
            // A one-shot missile is destroyed once it is within 0.15 units of its target.
            if (NowDis < 0.15f)
            {
                Destroy(gameObject);
            }
        }
    }

    void UpdateMoveObject()
    {
        if (IsLink)
        {
            // Detaching makes the effect move in world space instead of following its former
            // parent.
            EffectTransform.parent = null;
            IsLink = false;
        }

        if (Move_Speed < 0)
        {
            Current_Speed += Stop_Power;
            if (Current_Speed >= 0)
                Current_Speed = 0f;
        }
        else
        {
            Current_Speed -= Stop_Power;
            if (Current_Speed <= 0)
                Current_Speed = 0f;
        }

        EffectTransform.position += EffectTransform.forward * Current_Speed * Time.deltaTime;
    }

    IEnumerator checkAlive()
    {
        // The break means the loop body runs once: wait, detach, destroy.
        while (true)
        {
            // 파티클 이펙트가 끝날때까지 대기 시간
            yield return new WaitForSeconds(ParticleDestroyTime);



            if (IsLink)
            {
                EffectTransform.parent = null;
                IsLink = false;
            }
            Destroy(gameObject);
            break;
        }
    }

    public GameObject GetTargetObject()
    {
        return TargetObject;
    }
}
