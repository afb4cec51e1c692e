/*
 * Lets the player swipe this block in one of four directions, then rolls it there frame by frame.
 * A press arms a drag, the drag counts only if the pointer passes over this block, and the release
 * picks a direction from the press-to-release offset. The parent GameController supplies the end
 * point and tracks whether a turn is running, which blocks new swipes. It also counts a turn when
 * the block arrives.
 */
using UnityEngine;

public class DrawSquared : MonoBehaviour {
	public enum Direction {
		Up,
		Down,
		Left,
		Right,
		None
	}

	public struct Movement {
		public GameObject block;
		public Direction direction;
		public Movement(GameObject block, Direction direction) {
			this.block = block;
			this.direction = direction;
		}
	}

	public float step = 0.2f;
	public int tolerance_min = 10;
	/// <summary>
	/// Overwritten with a fifth of the screen width on every release, before it is read.
	/// </summary>
	private int tolerance_max = Screen.width;

	private Direction direction = Direction.None;
	private bool drag_enabled;
	private bool valid_move;
	private Vector3 end_point;
	private Vector3 mouse_down_position;
	private Quaternion initial_rotation;
	// Use this for initialization
	void Start () {
		initial_rotation = transform.localRotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (direction != Direction.None) {
			// Arrival is judged within half a step because the position moves in whole steps and
			// may not land exactly on end_point. Setting direction to None here makes the switch
			// below do nothing this frame.
			if ((transform.localPosition - end_point).magnitude < step/2.0) {
				transform.localPosition = end_point;
				transform.localRotation = initial_rotation;
				transform.GetComponentInParent<GameController>().increaseTurnsElapsed();
				transform.GetComponentInParent<GameController>().setTurnRunning(false);
				direction = Direction.None;
			}

			switch (direction) {
				case Direction.Down:
					transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - step);
					// Each step adds 90 times step degrees, so with step 0.2 a move of one unit
					// takes five frames and a quarter turn. The rotation is reset to
					// initial_rotation on arrival.
					transform.Rotate(-90.0f*step, 0.0f, 0.0f);
					break;
				case Direction.Up:
					transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + step);
					transform.Rotate(90.0f*step, 0.0f, 0.0f);
					break;
				case Direction.Right:
					transform.localPosition = new Vector3(transform.localPosition.x + step, transform.localPosition.y, transform.localPosition.z);
					transform.Rotate(0.0f, 90.0f*step, 0.0f);
					break;
				case Direction.Left:
					transform.localPosition = new Vector3(transform.localPosition.x - step, transform.localPosition.y, transform.localPosition.z);
					transform.Rotate(0.0f, -90.0f*step, 0.0f);
					break;
			}
		} else {
			// Android reads the first touch, and every other platform reads the left mouse button,
			// with the same press, drag and release handling.
			if (Application.platform == RuntimePlatform.Android) {
			int touch_count = Input.touchCount;
			if (touch_count > 0) {
				Touch touch = Input.GetTouch(0);

				if (touch.phase == TouchPhase.Began)
					StartMovementCheck();
				else if (touch.phase == TouchPhase.Ended)
					FinishMovementCheck(touch.position);
				else if (drag_enabled && touch.phase == TouchPhase.Moved) {
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit) && gameObject == hit.collider.gameObject) {
						valid_move = true;
					}
				}
			}

			} else {
			if (Input.GetMouseButtonDown(0))
				StartMovementCheck();
			else if (Input.GetMouseButtonUp(0))
				FinishMovementCheck(Input.mousePosition);
			else if (drag_enabled && Input.GetMouseButton(0)) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit) && gameObject == hit.collider.gameObject) {
					valid_move = true;
				}
			}
			}
		}
	}

	private void StartMovementCheck() {
		if (direction == Direction.None) {
			drag_enabled = true;
			mouse_down_position = Input.mousePosition;
		}
	}

	private void FinishMovementCheck(Vector3 position) {
		bool hit_block = false;
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit) && gameObject == hit.collider.gameObject)
			hit_block = true;



		tolerance_max = Screen.width/5;

		Direction dir = Direction.None;
		// Needs a drag that passed over this block, and no roll running for this block or in the
		// current turn.
		if (drag_enabled && valid_move && direction == Direction.None && !transform.GetComponentInParent<GameController>().isTurnRunning()) {
			Vector3 direction_vector = Input.mousePosition - mouse_down_position;

			float direction_tolerance_x = Mathf.Abs(direction_vector.x);
			float direction_tolerance_y = Mathf.Abs(direction_vector.y);

			// The larger axis wins. With a 1000 pixel screen, tolerance_max is 200: released on
			// the block, dx -150 and dy 20 give Left and dx -250 gives None, but dx -250 released
			// off the block gives Left.
			if (direction_tolerance_x > direction_tolerance_y) {
				if (direction_vector.x < -tolerance_min && (!hit_block || direction_vector.x > -tolerance_max))
					dir = Direction.Left;
				else if (direction_vector.x > tolerance_min &&  (!hit_block || direction_vector.x < tolerance_max))
					dir = Direction.Right;
			} else {
				if (direction_vector.y > tolerance_min && (!hit_block || direction_vector.y < tolerance_max))
					dir = Direction.Up;
				else if (direction_vector.y < -tolerance_min  && (!hit_block || direction_vector.y > -tolerance_max))
					dir = Direction.Down;
			}
		}

		// Called even with None, which clears the drag flags.
		MoveWithDirection(dir);
	}

	public void MoveWithDirection(Direction dir) {
		direction = dir;

		/**GAMECONTROLLER MOVE PIECE**/
		end_point = transform.GetComponentInParent<GameController>().movePiece(gameObject, transform.localPosition, dir, true);

		// An end point within half a step of the current position means the block cannot move, so
		// no roll or turn starts.
		if ((transform.localPosition - end_point).magnitude < step/2.0) {
			direction = Direction.None;
		}

		if (direction != Direction.None)
			transform.GetComponentInParent<GameController>().setTurnRunning(true);

		drag_enabled = false;
		valid_move = false;
	}
}
