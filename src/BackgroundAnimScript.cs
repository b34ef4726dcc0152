/*
 * Shifts a background object with the device accelerometer, offsetting it from its start position
 * by up to MaxDistMove times each axis reading. A new target is set only when a reading moves more
 * than MinKof from the last one used, which filters out small jitter, and each frame the object
 * then eases toward that target.
 */
using UnityEngine;

public class BackgroundAnimScript : MonoBehaviour {
	public GameObject BackgroundObject;

	Vector3 OriginalPos;
	
	float MaxDistMove = 0.5f;
	float MinKof = 0.1f;
	float SpeedMove = 30f;

	float prevKofX;
	float prevKofY;
	
	bool IsMoving;

	float moveToPosX;
	float moveToPosY;

	// Use this for initialization
	void Start () {
		IsMoving = false;
		OriginalPos = BackgroundObject.transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		float AccX = Input.acceleration.x;
		float AccY = Input.acceleration.y;

		bool IsChanged = false;
		float curPosX = BackgroundObject.transform.localPosition.x;
		float curPosY = BackgroundObject.transform.localPosition.y;
		float newPosX = BackgroundObject.transform.localPosition.x;
		float newPosY = BackgroundObject.transform.localPosition.y;

		if (Mathf.Abs(AccX - prevKofX) > MinKof) {
			newPosX = OriginalPos.x + (AccX * MaxDistMove);
			prevKofX = AccX;
			IsChanged = true;
		}
		
		if (Mathf.Abs(AccY - prevKofY) > MinKof) {
			newPosY = OriginalPos.y + (AccY * MaxDistMove);
			prevKofY = AccY;
			IsChanged = true;
		}

		if (IsChanged) {
			IsMoving = true;
			moveToPosX = newPosX;
			moveToPosY = newPosY;
		}
		
		if (IsMoving) {
			float difX = (moveToPosX - curPosX);
			float difY = (moveToPosY - curPosY);

			// Each frame covers SpeedMove * deltaTime of the remaining gap, for example half of it
			// at 60 fps, so the motion slows near the target while z stays at its original value.
			BackgroundObject.transform.localPosition = new Vector3 (curPosX + ((difX * SpeedMove) * Time.deltaTime),
			                                                        curPosY + ((difY * SpeedMove) * Time.deltaTime),
			                                                        OriginalPos.z);
		}
		
	}

}
