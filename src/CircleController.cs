using UnityEngine;

public class CircleController : MonoBehaviour
{
    public static CircleController instance;
    public GameObject circle;
	public bool isRotating;
    public float rotationSpeed = 240f;
	Vector2 position;
    Rigidbody2D circleRB;
	Camera mainCam;
    public static bool isInGamePLay = true;

	void Awake ()
	{
		instance = (instance == null ? this : instance);
	}

	void Start ()
	{
        rotationSpeed = 240f;
        mainCam = Camera.main;
        circleRB = circle.GetComponent<Rigidbody2D>();
        PlaceMines();
	}

	/// <summary>
	/// The ring carries the mines that DifficultyManager chose in its Awake, spread over all but the
	/// right quarter, where the ball's first push takes it, so no game ends on its first bounce.
	/// </summary>
	void PlaceMines ()
	{
		for (int mine = 0; mine < DifficultyManager.initMines; mine++)
		{
			GameObject go = (GameObject)Instantiate(Prefabs.instance.mine);
			go.transform.SetParent(circle.transform);
			go.transform.RotateAround(circle.transform.position, Vector3.forward, -45f + 270f * (mine + .5f) / DifficultyManager.initMines);
		}
	}

	/// <summary>
	/// Input only sets a flag here; the rotation itself runs in FixedUpdate so it stays in step
	/// with physics.
	/// </summary>
	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			isRotating = true;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			isRotating = false;
		}
	}

	void EditorController ()
	{
		if (Input.GetKey("left"))
		{
			Rotate(-1);
        }
        else if(Input.GetKey("right"))
		{
			Rotate(1);
		}
	}

	void FixedUpdate ()
	{
		if (isRotating && isInGamePLay)
		{
			// position is stored but not read anywhere in this class.
			position = mainCam.ScreenToWorldPoint(Input.mousePosition);
			Rotate(1);
		}
		else
		{
			// Without touch the circle slowly drifts the opposite way at 40 degrees per second,
			// against 240 while pressed.
			AutoRotate(-1);
		}
	}

	void Rotate (int rotationSide)//rotate by mouse click and stay
	{
        // MoveRotation keeps the kinematic body interacting correctly with the ball instead of
        // teleporting it.
        circleRB.MoveRotation(circleRB.rotation + rotationSide * rotationSpeed * Time.fixedDeltaTime);
	}

	void AutoRotate (int rotationSide)//auto rotate by itself
	{
        circleRB.MoveRotation(circleRB.rotation + rotationSide * 40 * Time.fixedDeltaTime);
	}
}
