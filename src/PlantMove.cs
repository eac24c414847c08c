/*
 * Moves this object away from its start position with a timed state machine. Update runs the
 * current state's handler, taken from a dictionary filled in Start, and then advances the timer.
 * Every startMove seconds, rising with the collider on alternates with idling with the collider
 * off.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlantMove : MonoBehaviour {

	[SerializeField]
	private enum MoveState{
		IDLE,
		MOVEUP,
		MOVERIGHT
	};
	[SerializeField]
	private MoveState curState;
	[SerializeField]
	private Dictionary<MoveState, System.Action>  move = new Dictionary<MoveState, System.Action>();
	public float timer;
	[SerializeField]
	private Vector3 howFar = Vector2.zero;
	[SerializeField]
	private Vector3 howFast = Vector2.zero;
	private Vector2 curDis = Vector2.zero;
	private Vector2 orgPos = Vector2.zero;
	private Vector2 offsetPos = Vector2.zero;
	public float startMove = 4.4f;
	private BoxCollider2D bc;
	// Use this for initialization
	void Start () {
		move.Add(MoveState.IDLE, IdleState);
		move.Add(MoveState.MOVEUP, MoveUpState);
		move.Add(MoveState.MOVERIGHT, MoveRightState);
		this.bc = GetComponent<BoxCollider2D>();
		SetState(MoveState.MOVEUP);
		curDis = Vector2.zero;
		offsetPos = Vector2.zero;
		orgPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		move[curState]();
		timer += Time.deltaTime;
	}

	private void IdleState()
	{
		bc.enabled = false;
		// Resetting the distance makes the next rise restart the ping-pong from offset 0. Until
		// then the object stays wherever it stopped.
		curDis.y = 0;
		howFar.x = 0;
		if(timer >= startMove)
		{
			timer = 0;
			SetState(MoveState.MOVEUP);
		}
	}
	private void MoveUpState()
	{
		bc.enabled = true;
		curDis.y += howFast.y * Time.deltaTime;
		if(howFar.y != 0)
		{
			// PingPong bounces curDis.y between 0 and howFar.y. For example, with howFar.y at 2
			// and curDis.y at 3 the offset is 1. The guard skips a zero length.
			offsetPos.y = Mathf.PingPong(curDis.y, howFar.y);
		}
		transform.position = orgPos + offsetPos;
		if(timer >= startMove)
		{
			timer = 0;
			SetState(MoveState.IDLE);
		}
	}
	private void MoveRightState()
	{
		curDis.x += howFast.x * Time.deltaTime;
		if(howFar.x != 0)
		{
			offsetPos.x = Mathf.PingPong(curDis.x, howFar.x);
		}
		transform.position = orgPos + offsetPos;
	}
	void SetState(MoveState nextState)
	{
		if(nextState != curState)
		{
			curState = nextState;
		}
	}
}
