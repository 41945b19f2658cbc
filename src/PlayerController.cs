/*
 * Moves a player sprite across lanes: Update turns mouse drags and arrow keys into sideways steps
 * of 55 local units or a forward leap handed to the CrossyController given to Init. Touching a
 * collider named "Log(Clone)" attaches the player, and FixedUpdate then copies the log's x and z
 * each physics step, ending the game past local x ±240. Any other trigger ends the game. Init must
 * run before Update, which calls the controller unguarded.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
	public Sprite[] Sprites;
	
	/// <summary>
	/// Set on press and cleared on release, so a release with no prior press is ignored.
	/// </summary>
	private bool 				_Dragging = false;
	private bool 				_Dead = false;
	private Vector3 			_PreviousPos;
	private Vector3 			_TouchPos;
	private GameObject 			_AttachedTo;
	private CrossyController 	_CrossyController;
	private float				_MoveSpeed = 1f;
	private float				_WalkCycleTimer = 0f;
	private Image				_Image = null;
	
	public GameObject AttachedTo
	{
		get
		{
			return _AttachedTo;		
		}
		set
		{
			_AttachedTo = value;
		}
	} // AttachedTo
	
	public void Init(CrossyController controller)
	{
		_CrossyController = controller;
	} // Init
	
	void Start()
	{
		_Image = gameObject.GetComponent<Image>();
	} // Start
	
	public void Reset()
	{
		_Dead = false;
		_Dragging = false;
		_AttachedTo = null;
		
		if (_Image != null)
		{
			_Image.sprite = Sprites[0];
		}
		
		_WalkCycleTimer = 0f;
	} // Reset
	
	public void Kill()
	{
		// Sprites needs at least three entries; index 2 is the dead frame, and once dead, Update
		// and trigger handling return early.
		_Image.sprite = Sprites[2];
		
		_Dead = true;
	} // Kill
	
	public void PointerDown()
	{
		_Dragging = true;
		_TouchPos = GetMousePosInWorld(transform.position);
	} // PointerDown
	
	public void PointerUp()
	{
		if (_Dragging == true)
		{
			_Dragging = false;
			
			// A world-space drag vector; dragging 3 units left gives dx -3, below -1, so one step
			// left, while a drag under 1 unit on both axes does nothing.
			Vector3 diff = GetMousePosInWorld(transform.position) - _TouchPos;
			
			_PreviousPos = transform.position;
			
			// Only drags wait for a leap to finish; arrow-key sideways steps do not.
			if (_CrossyController.IsLeaping() == false)
			{
				MoveInDirection(diff.x, diff.y);			
			}
		}
	} // PointerUp

    void Update()
    {
		if (_Dead == true)
		{
			return;
		}
		
		if (Input.GetMouseButtonDown(0))
		{
			PointerDown();
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			PointerUp();
		}
		
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			MoveInDirection(-2f, 0f);
		}
		
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			MoveInDirection(2f, 0f);
		}
		
		if (_CrossyController.IsLeaping() == false)
		{
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				MoveInDirection(0f, 2f);
			}
		}
    } // Update
	
	void FixedUpdate()
	{
		if (_AttachedTo != null)
		{
			transform.position = new Vector3(_AttachedTo.transform.position.x, transform.position.y, _AttachedTo.transform.position.z);
		
		    // Being carried past ±240 counts as a loss.
		    if (transform.localPosition.x < -240)
			{
				_CrossyController.GameOver(false);
			}
			else if (transform.localPosition.x > 240)
			{
				_CrossyController.GameOver(false);
			}
		}
	} // FixedUpdate
	
	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (_Dead == true)
		{
			return;
		}
		
		GameObject other = collider.gameObject;
		if (other.name == "Log(Clone)")
		{
			_CrossyController.PlaySound(CrossyController.SFX_SPLASH);
			AttachedTo = other;
		}
		else
		{
			_CrossyController.PlaySound(CrossyController.SFX_HIT);
			_CrossyController.GameOver(false);
		}
	} // OnTriggerEnter2D
	
	private Vector3 GetMousePosInWorld(Vector3 object_pos)
	{
		// Reusing the player's screen depth puts the converted point in the player's plane.
		float z = Camera.main.WorldToScreenPoint(object_pos).z;
		return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z));
	} // GetMousePosInWorld
	
	private void MoveInDirection(float dx, float dy)
	{	
		// The bounds check uses the position before the step.
		if (_AttachedTo == null)
		{
			if (dx < -1f)
		    {
				if (transform.localPosition.x > -220)
				{
					transform.localPosition = new Vector3(transform.localPosition.x - 55, transform.localPosition.y, transform.localPosition.z);
					_CrossyController.PlaySound(CrossyController.SFX_WALK);
				}
		    }
		    else if (dx > 1f)
		    {
				if (transform.localPosition.x < 220)
				{
					transform.localPosition = new Vector3(transform.localPosition.x + 55, transform.localPosition.y, transform.localPosition.z);
					_CrossyController.PlaySound(CrossyController.SFX_WALK);
				}
		    }
		}
		
	    if (dy > 1f)
	    {
			_CrossyController.Leap();
			_CrossyController.PlaySound(CrossyController.SFX_WALK);
	    }	
	}
	
	public void Walk()
	{
		// fixedDeltaTime assumes calls from a physics step; a 0.2 s cycle shows frame 0 then frame
		// 1 for 0.1 s each, so a timer of 0.18 plus 0.04 wraps to 0.02 and shows frame 0.
		_WalkCycleTimer += Time.fixedDeltaTime;
		if (_WalkCycleTimer > 0.2f)
		{
			_WalkCycleTimer -= 0.2f;
		}
		
		if (_WalkCycleTimer < 0.1f)
		{
			if (_Image.sprite != Sprites[0])
			{
				_Image.sprite = Sprites[0];
			}
		}
		else
		{
			if (_Image.sprite != Sprites[1])
			{
				_Image.sprite = Sprites[1];
			}
		}
	} // Walk
} // PlayerController
