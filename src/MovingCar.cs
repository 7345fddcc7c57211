/*
 * Drives a car through Checkpoints in order, using shared state. currentCheckPointIndex names the
 * target. deltaRot, the turn made this frame in degrees divided by 10, slows both the car's travel
 * and its wheel spin. CarFaceTarget turns the body every frame, FixedUpdate moves it, CheckYPos
 * snaps its height to the ground every 0.2 s, and WheelsFaceTarget updates the wheels every 0.05
 * s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovingCar : MonoBehaviour {

	public List<GameObject> Checkpoints;
	public float Basespeed = 5;
	public float randomOffsetSpeed = 4;
	public float CarTurningSpeed = 250;

	private Vector3 startPosition;
	public 	GameObject TurningWheelsR;
	public 	GameObject TurningWheelsL;
	public 	float WheelTurningSpeed = 1000;



	int currentCheckPointIndex;
	float deltaRot ;

	float RdmSpeed;

	// Use this for initialization
	void Start () {
			// The offset is fixed once per car. With 5 and 4 the speed lies between 1 and 9. An
			// offset larger than Basespeed can make it negative.
			RdmSpeed = Random.Range(-randomOffsetSpeed,randomOffsetSpeed);
			startPosition = transform.position;
			StartCoroutine(CheckYPos());
			StartCoroutine(CarFaceTarget());
			StartCoroutine(WheelsFaceTarget());

	}


	IEnumerator CheckYPos(){

		while(true){

			RaycastHit hit;
			// The ray starts 2 units above the car and reaches 300 units down, so ground up to 2
			// units above the car is still found.
			if(Physics.Raycast(transform.position + transform.up * 2,-transform.up,out hit,300)){

				if(hit.collider != null){
	
					transform.position = new Vector3(transform.position.x,hit.point.y,transform.position.z);

				}

			}

			yield return new WaitForSeconds(0.2f);
		}

	}

	IEnumerator WheelsFaceTarget(){
		
		while(true){
		foreach(Spin sp in GetComponentsInChildren<Spin>()){
			// The spin rate is a quarter of the speed, reduced while turning. A speed of 8 gives 2
			// when driving straight and 1 when deltaRot is 1.
			sp.rotationsPerSecond = new Vector3(((RdmSpeed + Basespeed ) / 4 )/ (deltaRot + 1), 0, 0);
		}


				// The wheels are steered only when the car turned 1° or more this frame. Otherwise
				// they keep their last heading.
				if(deltaRot < 0.1f){
					yield return new WaitForSeconds(0.05f);
				

				} else {


			Vector3 relativePosR = Checkpoints[currentCheckPointIndex].transform.position - TurningWheelsR.transform.position;
			
			// the second argument, upwards, defaults to Vector3.up
			Quaternion 	rotationR = Quaternion.LookRotation (relativePosR);

			Vector3 relativePosL = Checkpoints[currentCheckPointIndex].transform.position - TurningWheelsL.transform.position;
			
			// the second argument, upwards, defaults to Vector3.up
			Quaternion 	rotationL = Quaternion.LookRotation (relativePosL);

			// Both wheels get the midpoint of their two look rotations, so they point the same
			// way.
			Quaternion average = Quaternion.Lerp(rotationL,rotationR,0.5f);

			TurningWheelsR.transform.rotation = average;
			TurningWheelsL.transform.rotation = average;

					yield return new WaitForSeconds(0.05f);
				}

		}
		
		

	}

	IEnumerator CarFaceTarget(){
		
		while(true){
			
			Vector3 relativePos = Checkpoints[currentCheckPointIndex].transform.position - transform.position;
			
			// the second argument, upwards, defaults to Vector3.up
			Quaternion rotation = Quaternion.LookRotation (relativePos);

			// CarTurningSpeed is in degrees per second. At 250 and 60 fps the car turns at most
			// about 4.2° per frame.
			float step = CarTurningSpeed * Time.deltaTime;
			
			
			Quaternion oldRot = transform.rotation;
			

			transform.rotation = Quaternion.RotateTowards (transform.rotation, rotation, step);

			// deltaRot is this frame's turn in degrees divided by 10, and it slows both the car and
			// the wheels. The angle between the rotations stays small where a heading crosses 0/360.
			deltaRot =  Quaternion.Angle(oldRot, transform.rotation)/10;

		yield return null;
		}
	}

	void FixedUpdate () {

		Vector3 direction = Checkpoints[currentCheckPointIndex].transform.position - transform.position;

		direction.Normalize();



		// The speed is divided by (deltaRot + 1). A speed of 6 with a deltaRot of 0.5 moves the
		// car 4 units per second.
		transform.position += direction * (RdmSpeed + Basespeed) * Time.fixedDeltaTime / (deltaRot + 1);




		if(Vector3.Distance(Checkpoints[currentCheckPointIndex].transform.position,transform.position) < 1){

			// After the last checkpoint the car jumps back to its start position and begins again
			// at index 0.
			if(currentCheckPointIndex == Checkpoints.Count - 1){
				currentCheckPointIndex = 0;
				transform.position = startPosition;
			} else {
				currentCheckPointIndex++;
			}
			
		}
	
	}





}
