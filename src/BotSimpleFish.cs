/*
 * Moves the fish along its local right axis every frame. Every sixth frame it checks the distance
 * from its start. The first time that distance reaches maxDistanceFromStartPoint it turns
 * 160–199°, and isFar blocks another turn until it is back inside.
 */
using UnityEngine;

public class BotSimpleFish : MonoBehaviour
{
	private Vector3 startPoint;

	private Vector3 direction;
	private float distanceFromStartPoint;

	private bool isFar;
	private const int STEPS_DELAY = 5;

	private int steps;

	public float maxDistanceFromStartPoint = 8f;

	public float speed = 1f;

	private void Start()
	{

		startPoint = transform.position;
		direction = Vector3.right;
	}

	private void Update()
	{
		steps++;
		if (steps > STEPS_DELAY)
		{
			steps = 0;
			distanceFromStartPoint = (transform.position - startPoint).magnitude;
			if (distanceFromStartPoint < maxDistanceFromStartPoint)
			{
				isFar = false;
			}
			else if (!isFar)
			{
				transform.Rotate(Vector3.up, UnityEngine.Random.Range(160, 200));
				isFar = true;
			}
		}
		transform.Translate(direction * speed * Time.deltaTime);
	}
}
