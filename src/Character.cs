using UnityEngine;

/// <summary>
/// Base class of both heroes: the hero's Transform, the point it respawns at, whether it lives, whether
/// it holds the ball, and its input state.
/// </summary>
public class Character : MonoBehaviour
{
	public enum inputState { None }

	public inputState currentInputState;
	public Vector3 spawnPos;
	public bool alive;
	public bool hasBall;
	protected Transform _transform;

	// Set on Awake, since Player1Alone.Start reads _transform (in ADB) before it calls base.Start().
	void Awake()
	{
		_transform = transform;
	}

	protected void Start()
	{
		spawnPos = _transform.position;
		alive = true;
	}
}
