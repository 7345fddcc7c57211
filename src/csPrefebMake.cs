/*
 * Spawns MakePrefeb as a child at Start. When DeadTime is positive, Update schedules the
 * instance's destruction after DeadTime and spawns a replacement once it is gone.
 */
using UnityEngine;

public class csPrefebMake : MonoBehaviour {
	public Transform MakePrefeb;
	Transform _MakePrefeb;
	public float DeadTime;
	void Start(){
_MakePrefeb = Instantiate(MakePrefeb , transform.position , Quaternion.identity)as Transform;
_MakePrefeb.parent = transform;
	}
	void Update(){
// A DeadTime of zero or less keeps the first instance forever.
if(DeadTime <= 0){
return;	
}
	if(_MakePrefeb){
	Destroy(_MakePrefeb.gameObject , DeadTime);
	}else{
	_MakePrefeb = Instantiate(MakePrefeb , transform.position , Quaternion.identity)as Transform;
	_MakePrefeb.parent = transform;
	}
}
}
