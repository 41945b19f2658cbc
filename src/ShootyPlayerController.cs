/*
 * Moves the ship sideways from arrow keys or from a press whose world x is negative or positive.
 * Update turns input into held-left and held-right flags and a direction value in _TouchPos.x, and
 * FixedUpdate moves the ship at 200 units per second within ±200. Kill stops both until Reset;
 * NextFrame swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootyPlayerController : MonoBehaviour
{
	public Sprite[] Sprites;
	
	private float _MoveSpeed = 1.0f;

	private ShootyController _ShootyController;
	
	private bool _Dead;

	private bool _Dragging;
	
	private Vector3 _PreviousPos;
	private Vector3 _TouchPos;
	
	private bool _LeftDown;
	private bool _RightDown;

	private int _SpriteFrame;
	
	public void Init(ShootyController controller)
	{
		_ShootyController = controller;
	}
	
	// Start is called before the first frame update
	void Start()
	{
		Reset();
	}

	public void Reset()
	{
		_Dragging = false;
		_Dead = false;
		
		_LeftDown = false;
		_RightDown = false;
	}

	public void Kill()
	{
		if (_Dead)
			return;

		_Dead = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (_Dead)
			return;
		
		if (Input.GetMouseButtonDown(0))
		{
			PointerDown();
		}

		if (Input.GetMouseButtonUp(0))
		{
			PointerUp();
		}

		// Key releases are checked before presses. _TouchPos.x is then overwritten as a direction
		// of -2, 2 or 0, with right winning when both are held, so a pointer's world position only
		// chooses the side.
		if (Input.GetKeyUp(KeyCode.LeftArrow))
			_LeftDown = false;
		else
		if (Input.GetKeyDown(KeyCode.LeftArrow))
			_LeftDown = true;

		if (Input.GetKeyUp(KeyCode.RightArrow))
			_RightDown = false;
		else
		if (Input.GetKeyDown(KeyCode.RightArrow))
			_RightDown = true;

		if (!_LeftDown && !_RightDown)
			_TouchPos.x = 0;

		if (_LeftDown)
			_TouchPos.x = -2;

		if (_RightDown)
			_TouchPos.x = 2;
	}

	void FixedUpdate()
	{
		if (_Dead)
			return;
		
		// At a 0.02 s fixed step the ship moves 4 units per tick, then is clamped to x within
		// ±200.
		float moveSpeed = 200.0f;

			if (_TouchPos.x != 0)
			{
				float change = moveSpeed * Time.fixedDeltaTime;
				
				if (_TouchPos.x < 0)
					change = -change;
				
				transform.localPosition = new Vector3(transform.localPosition.x + change, transform.localPosition.y, transform.localPosition.z);
			}
			
			if (transform.localPosition.x < -200)
				transform.localPosition = new Vector3(-200, transform.localPosition.y, transform.localPosition.z);
			else
			if (transform.localPosition.x > 200)
				transform.localPosition = new Vector3(200, transform.localPosition.y, transform.localPosition.z);
	}
	
	Vector3 GetMousePosInWorld(Vector3 object_pos)
	{
		// Converting at the object's own screen depth puts the pointer on the ship's plane rather
		// than the camera's near plane.
		float dist_to_screen = Camera.main.WorldToScreenPoint(object_pos).z;

		return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist_to_screen));
	}

	private void PointerDown()
	{
		_Dragging = true;
		
		_TouchPos = GetMousePosInWorld(transform.position);

		if (_TouchPos.x < 0)
			_LeftDown = true;
		if (_TouchPos.x > 0)
			_RightDown = true;
	}

	/// <summary>
	/// Release clears both flags, including any held by arrow keys, so the ship stops until a key
	/// is pressed again.
	/// </summary>
	private void PointerUp()
	{
		if (_Dragging)
		{
			_Dragging = false;
			
			Vector3 mousePos = GetMousePosInWorld(transform.position);
			
			_PreviousPos = transform.position;

			_LeftDown = false;
			_RightDown = false;
		}
	}

	/// <summary>
	/// Alternates between Sprites 0 and 1 on each call.
	/// </summary>
	public void NextFrame()
	{
		_SpriteFrame++;
		if (_SpriteFrame == 2)
			_SpriteFrame = 0;
			
		var image = GetComponent<Image>();
		image.sprite = Sprites[_SpriteFrame];
		
	}
}
