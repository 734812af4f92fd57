using UnityEngine;

public class BackToHero : MonoBehaviour 
{
	private float MakeTime;
	public float ReturnSpeed;
	public float ReturnTime = 1.5f;
	private bool isReturn = false;
	
	private GameObject HeroObject;
	
	void Start () 
	{
		// Records the spawn time. The projectile starts turning back ReturnTime seconds after
		// this.
		MakeTime = Time.time;
	}

	
	void Update () 
	{
		// If the hero is gone, the projectile has nothing to return to, so it removes itself.
		if( HeroObject == null )
		{
			Destroy( this.gameObject );
			return;
		}
		
		if (Time.time - MakeTime > ReturnTime) 
		{	// 정해진 시간이 지나고 리턴 타임
			isReturn = true;
		}
		
		if( isReturn )
		{	// 영웅 우선 타격 후 적에게
			this.gameObject.transform.LookAt(HeroObject.transform);
			// Moves ReturnSpeed units forward every frame, so the speed depends on frame rate.
			this.gameObject.transform.Translate(new Vector3(0, 0, ReturnSpeed));
			if( Vector3.Distance(this.gameObject.transform.position,HeroObject.transform.position) < 1.0f)
			{
				// 영웅에게 도착시 삭제
				Destroy( this.gameObject );
			}
		}
	}
	
	public void SetHeroObject( GameObject _Hero )
	{	// 히어로에게 데미지를 줘야 함으로 히어로 정보 받아옴
		HeroObject = _Hero;
	}
}
