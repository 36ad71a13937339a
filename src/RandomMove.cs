/*
 * Makes an object wander around its start position. Every ten seconds a random point within range
 * on X and Z may be picked. Update turns toward that point and walks at speed until it is within
 * one unit.
 */
using UnityEngine;

public class RandomMove : MonoBehaviour {
	public float range=20f;
	public float speed=0.1f;
	public Vector3 original;
	public Vector3 destination;
	public float rotSpeed=1f;
	private bool isMoving;
	private Quaternion endRot;
	private Quaternion startRot;
	private float timeCount;
	// Use this for initialization
	void Start () {
		original=transform.position;
		getDestination();
	}
	
	private void getDestination(){
		// The call is rescheduled before the isMoving check, so the timer never stops; while the
		// object is moving, the old target is kept.
		Invoke("getDestination",10f);
		if(isMoving){
			return;
		}
		var x=Random.Range(-range,range);
		var z=Random.Range(-range,range);
		startRot=transform.rotation;
		timeCount=0f;
		// The Y offset is 0, so the target keeps the starting height.
		destination=new Vector3(x,0,z)+original;
	}

	// Update is called once per frame
	void Update () {
		float distance=Vector3.Distance(transform.position,destination);
		if(distance>1f){
			isMoving=true;

			Vector3 direction=(destination-transform.position).normalized;
			Quaternion toRotation=Quaternion.LookRotation(direction);
			// A slerp factor of deltaTime*0.5 turns the object gradually, while the position moves
			// straight along direction regardless of facing.
			transform.rotation=Quaternion.Slerp(transform.rotation,toRotation,Time.deltaTime*0.5f);
			timeCount+=Time.deltaTime;

			transform.position=direction*speed*Time.deltaTime+transform.position;
		}else{
			isMoving=false;
		}
	}
}
