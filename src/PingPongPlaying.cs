/*
 * Moves a ball along a list of path points with a sine wobble once both the left and right
 * containers hold something. Either container's received event can start play, and isPlaying
 * guards it so only one ball exists. A removal from either container stops both coroutines and
 * destroys the ball. YMove loops through the path forever while YFlip turns the ball once at
 * spawn, and the editor gizmo draws the same wave that YMove follows.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Zalmera
{
	
	public class PingPongPlaying : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so the last instance to wake is the one kept.
		/// </summary>
		public static PingPongPlaying Instance;
		/// <summary>
		/// Points in the parent's local space; YMove reads path[1] on its first leg, so the list
		/// needs at least two points.
		/// </summary>
		public List<Vector2> path;
		/// <summary>
		/// period is the number of full sine waves per leg and amp their height in units; the gizmo
		/// uses the same pair.
		/// </summary>
		public  float period = 1f;
		public  float amp = 1f;
		public float speed = 1f;

		public Container leftCont;
		public Container rightCont;
		public GameObject ballToSpawn;

		private Vector3 pos;
		private PickController pc;

		private bool inLeftLeft;
		private bool inLeftRight;
		private bool inRightLeft;
		private bool inRightRight;

		private Vector2 leftRocketPos;
		private Vector2 rightRocketPos;

		private GameObject ball;

		private bool isPlaying;

		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			leftCont.OnReceivedObject += HandleReceivedObjectLeft;
			rightCont.OnReceivedObject += HandleReceivedObjectRight;
			leftCont.OnRemovedObject += HandleRemovedObject;
			rightCont.OnRemovedObject += HandleRemovedObject;
		}

		void HandleReceivedObjectLeft(PickController pc)
		{
			// The ball is placed again after parenting, so path[0] acts as a local position; the
			// right handler does the same.
			if (!leftCont.IsEmpty && !rightCont.IsEmpty && !isPlaying)
			{
				Vector3 pos = new Vector3(path[0].x, path[0].y, 0);
				ball = Instantiate(ballToSpawn, pos, Quaternion.identity);
				ball.transform.SetParent(transform);
				ball.transform.localPosition = pos;
				isPlaying = true;
				StartCoroutine(YFlip(ball));
				StartCoroutine(YMove(ball));
			}
		}

		void HandleReceivedObjectRight(PickController pc)
		{
			if (!leftCont.IsEmpty && !rightCont.IsEmpty && !isPlaying)
			{
				Vector3 pos = new Vector3(path[0].x, path[0].y, 0);
				ball = Instantiate(ballToSpawn, pos, Quaternion.identity);
				ball.transform.SetParent(transform);
				ball.transform.localPosition = pos;
				isPlaying = true;
				StartCoroutine(YFlip(ball));
				StartCoroutine(YMove(ball));
			}
		}

		/// <summary>
		/// Fires for either container, even while the other still holds a character.
		/// </summary>
		void HandleRemovedObject(PickController pc)
		{
			isPlaying = false;
			StopAllCoroutines();
			Destroy(ball);
		}

		/// <summary>
		/// One-time half turn over a third of a second, since count rises by 3·deltaTime: from 0°
		/// to 180° if the ball starts unrotated, otherwise from 180° back to 0°.
		/// </summary>
		public IEnumerator YFlip(GameObject ppball)
		{
			float count = 0;
			bool flip_dir = false;

			if (ppball.transform.localEulerAngles.z == 0)
			{
				flip_dir = true;
			}

			while (count < 1)
			{
				count = Mathf.Clamp(count + Time.deltaTime * 3, 0, 1);
				if (flip_dir)
				{
					ppball.transform.localEulerAngles = new Vector3(0, 0, count * 180f);
				}
				else
				{
					ppball.transform.localEulerAngles = new Vector3 (0, 0, 180 - count * 180f);
				}

				yield return null;
			}
		}

		/// <summary>
		/// Each leg moves linearly from the current position to path[ind] over one second and adds
		/// sin(count·2π·period)·amp on y. With period 1 and amp 1, at count 0.25 the ball sits 1
		/// unit above the line. After the leg the ball snaps to the exact point and ind wraps, e.g.
		/// with three points 1→2→0→1.
		/// </summary>
		public IEnumerator YMove(GameObject ppball)
		{
			float count = 0;
			float delta = 0;
			int ind = 1;

			while (true)
			{
				count = 0;
				Vector3 startPos = ppball.transform.localPosition;
				Vector3 endPos = new Vector3(path[ind].x, path[ind].y);

				while (count < 1)
				{
					count = Mathf.Clamp(count + Time.deltaTime, 0, 1);
					delta = Mathf.Sin(count * 2 * period * Mathf.PI);
					ppball.transform.localPosition = Vector3.Lerp(startPos, endPos, count);
					ppball.transform.localPosition += new Vector3(0, delta * amp);
					yield return null;
				}
				ppball.transform.localPosition = endPos;
				ind = (ind + 1) % path.Count;
				yield return null;
			}
		}

		/// <summary>
		/// Editor preview: draws each point and the same sine-offset segment from the previous
		/// point, starting from the last point so the loop closes, offset by this object's world
		/// position.
		/// </summary>
		void OnDrawGizmosSelected()
		{
			// Figure out current position offset
			Vector2 startPos = new Vector2(transform.position.x, transform.position.y);

			// If we have points to draw....
			if (path.Count > 0)
			{
				// Set up previous sine point as path end
				Vector2 previous = startPos + path[path.Count - 1];
				Gizmos.color = Color.yellow;

				// For each point in path
				foreach (Vector2 i in path)
				{
					Vector2 current = startPos + i;                                 // Make relative to start position
					Gizmos.DrawSphere(current, 0.2f);                               // Draw a point for path position

                    // Set up initial sine wave to path position
                    Vector3 prevSine = previous;
					float sine = 0;                                                 // Sine amount, -1 (at bottom) to 1 (at top)

					// Draw sine wave
					for (float f = 0; f <= 1; f += 0.01f)
					{
						Vector3 tempPos = Vector3.Lerp(previous, current, f);       // Figure out position in line
						sine = Mathf.Sin(f * 2 * period * Mathf.PI);        // Higher period = higher frequency
						tempPos += new Vector3(0, sine * amp);                      // Adjust position to include sine amplitude
						Gizmos.DrawLine(prevSine, tempPos);                         // Draw line from last sine position to new position
						prevSine = tempPos;                                         // Update last sine position
					}

					Gizmos.DrawLine(prevSine, current);                             // Draw any error amounts

					previous = current;                                             // Set up for next path position
				}
			}
		}
	}
}
