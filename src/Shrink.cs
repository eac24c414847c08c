/*
 * Switches the character between normal and half height by writing yScaleLarge on FaceDirection as
 * 1 or 0.5. A pinch toggles isShrinking, while the up and down buttons set or clear it when the
 * character is not climbing.
 */
using UnityEngine;

public class Shrink : AbstractBehavior {

	private ClimbLadder climbLadder;
	private FaceDirection faceDirection;
	public bool isShrinking;

	protected virtual void OnEnable()
	{
		Lean.LeanTouch.OnPinch += OnPinch;
	}
	
	protected virtual void OnDisable()
	{
		Lean.LeanTouch.OnPinch -= OnPinch;
	}

	public void OnPinch(float scale){
		// Every pinch callback flips the state, whatever the pinch scale.
		isShrinking = !isShrinking;
	}

	// Use this for initialization
	void Start () {
		climbLadder = GetComponent<ClimbLadder>();
		faceDirection = GetComponent<FaceDirection>();
		isShrinking = false;
    }
	
	// Update is called once per frame
	void Update () {
		bool downIsPressed = inputState.GetButtonValue(inputButtons[0]);
		bool upIsPressed = inputState.GetButtonValue(inputButtons[1]);

		if (upIsPressed && !climbLadder.isClimbing){
			isShrinking = true;
		}
		// This check runs after the up check, so if both buttons are held, down wins and the size
		// returns to normal.
		if (downIsPressed && !climbLadder.isClimbing){
			isShrinking = false;
		}

		if (!isShrinking){
			faceDirection.yScaleLarge = 1f;
		}
		if (isShrinking){
			faceDirection.yScaleLarge = 0.5f;
		}

	}
}
