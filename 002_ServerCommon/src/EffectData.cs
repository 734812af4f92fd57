using UnityEngine;

/// <summary>
/// An effect set on a unit's motion: a copy of Effect_Object is made at this object's place and
/// plays for Effect_EndTime seconds. AttackSetting gives the hits of the copy's collision.
/// </summary>
public class EffectData : MonoBehaviour
{
    public GameObject Effect_Object;
    public float Effect_EndTime;
    public bool IsLink;
    public AttackData[] AttackSetting = new AttackData[0];

    GameObject InstatiateObject;

    public Vector3 Effect_Position
    {
        get { return transform.position; }
    }

    public void setNormalEffect()
    {
        MakeEffect(transform.position, transform.rotation);
        if (InstatiateObject != null && IsLink)
            InstatiateObject.transform.parent = transform;
    }

    public void setPositionEffect(Vector3 _Position, Vector3 _Rotation)
    {
        MakeEffect(_Position, Quaternion.Euler(_Rotation));
    }

    /// <summary>
    /// _Scale is added to the copy's own scale.
    /// </summary>
    public void setScaleEffect(Vector3 _Position, Vector3 _Rotation, Vector3 _Scale)
    {
        MakeEffect(_Position, Quaternion.Euler(_Rotation));
        if (InstatiateObject != null)
            InstatiateObject.transform.localScale += _Scale;
    }

    public void SetEffectRotationLock()
    {
        if (InstatiateObject == null)
            return;
        EffectAction action = InstatiateObject.GetComponent<EffectAction>();
        if (action != null)
            action.SetRotationLock();
    }

    /// <summary>
    /// Hands the attack to the copy's collision, if it has one.
    /// </summary>
    public void SetEffectCollision(Transform _AttackTransform, CombatData _CombatData)
    {
        if (InstatiateObject == null)
            return;
        EffectCollision collision = InstatiateObject.GetComponent<EffectCollision>();
        if (collision != null)
            collision.setCollisionData(_AttackTransform, _CombatData, AttackSetting, false);
        EffectSplashCollision splash = InstatiateObject.GetComponent<EffectSplashCollision>();
        if (splash != null)
            splash.setSplashCollisionData(_AttackTransform, _CombatData);
    }

    /// <summary>
    /// On the unit's first attack: the copy's collision is set back to carry the attack's trouble
    /// (second skill) data on its next hit.
    /// </summary>
    public void SetEffectCollisionTroubleData()
    {
        if (InstatiateObject == null)
            return;
        EffectCollision collision = InstatiateObject.GetComponent<EffectCollision>();
        if (collision != null)
            collision.IsAttackSetting = false;
    }

    public void DestroyInstatiateObject()
    {
        if (InstatiateObject != null)
            Destroy(InstatiateObject);
        InstatiateObject = null;
    }

    void MakeEffect(Vector3 _Position, Quaternion _Rotation)
    {
        if (Effect_Object == null)
            return;
        InstatiateObject = Instantiate(Effect_Object, _Position, _Rotation) as GameObject;
        EffectAction action = InstatiateObject.GetComponent<EffectAction>();
        if (action == null)
            action = InstatiateObject.AddComponent<EffectAction>();
        action.setEffectAction(Effect_EndTime, IsLink);
    }
}
