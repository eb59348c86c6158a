/*
 * Turns a touch drag on a UI stick into a joystick reading and broadcasts it. A drag binds to one
 * finger by fingerId, and each OnDrag moves the stick toward that finger within a circle of radius
 * MAX_DISTANCE. Update turns the stick position into axes and a per-frame delta, and raises the
 * shared static event while the stick is active and once more after release. Release comes from an
 * end drag or from Update finding the finger gone, and Deactivate recenters the stick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public struct AnalogData
{
	public Vector2 axes;

	public Vector2 deltaPosition;

	public bool isActive;

	public AnalogData(Vector2 axes, Vector2 deltaPosition, bool isActive)
	{
		this.axes = axes;
		this.deltaPosition = deltaPosition;
		this.isActive = isActive;
	}
}
public class AnalogController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IEventSystemHandler
{
	public delegate void AnalogStickAction(AnalogType type, AnalogData data);

	public AnalogData analogData;

	private Camera camera;

	private Canvas canvas;

	[SerializeField]
	private Image jsBackground;

	[SerializeField]
	private Image analogstick;

	[SerializeField]
	private Sprite normalSprite;

	[SerializeField]
	private Sprite pressedSprite;

	[SerializeField]
	private AnalogType analogType;

	/// <summary>
	/// Stick travel radius in local units. It is set once in Start from the background width, so
	/// later size changes are not picked up.
	/// </summary>
	private int MAX_DISTANCE;

	private int restrictValue;

	private readonly Vector2 v2_zero = Vector2.zero;

	private Vector2 firstTouchPos;

	private float currDistance;

	private Vector3 jsPos;

	/// <summary>
	/// fingerId is the stable identity of the touch. currPointerId is that touch's current index in
	/// Input.touches, or -1 when there is none.
	/// </summary>
	private int fingerId;

	private int currPointerId = -1;

	private bool prevStatus;

	protected bool isFingerOnScreen;

	private Vector2 curPos;

	public static event AnalogStickAction OnAnalogstickValueChange;

	private void Awake()
	{
		canvas = analogstick.canvas;
		camera = canvas.worldCamera;
	}

	private void Start()
	{
		MAX_DISTANCE = (int)((jsBackground.rectTransform.rect.width - restrictValue) / 2f);
	}

	private void OnEnable()
	{
		base.transform.localPosition = Vector3.zero;
		analogData = new AnalogData(v2_zero, v2_zero, isActive: false);
		analogstick.sprite = normalSprite;
	}

	protected void Update()
	{
		// Axes are the stick position divided by the radius. For example, position (60, -80) with
		// MAX_DISTANCE 100 gives (0.6, -0.8).
		curPos = new Vector2(base.transform.localPosition.x / MAX_DISTANCE, base.transform.localPosition.y / MAX_DISTANCE);
		if (analogData.axes != curPos)
		{
			analogData.deltaPosition = curPos - analogData.axes;
			analogData.axes = curPos;
		}
		else
		{
			analogData.deltaPosition = v2_zero;
		}
		// prevStatus lets one more event through after release. Deactivate leaves it true, so this
		// frame sends isActive false and clears it, and later idle frames send nothing.
		if (AnalogController.OnAnalogstickValueChange != null && (analogData.isActive || prevStatus))
		{
			if (!analogData.isActive)
			{
				prevStatus = analogData.isActive;
			}
			AnalogController.OnAnalogstickValueChange(analogType, analogData);
		}
		if (analogData.isActive)
		{
			isFingerOnScreen = false;
			Touch[] touches = Input.touches;
			foreach (Touch touch in touches)
			{
				if (touch.fingerId == fingerId)
				{
					isFingerOnScreen = true;
					break;
				}
			}
			if (!isFingerOnScreen)
			{
				Deactivate();
			}
		}
	}

	protected void Deactivate()
	{
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = Vector3.one;
		currPointerId = -1;
		prevStatus = analogData.isActive;
		analogData.isActive = false;
		analogstick.sprite = normalSprite;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (eventData.pointerId < Input.touchCount && Input.touchCount > 0)
		{
			// A second finger cannot take a stick that is already active. Note that pointerId is
			// used here as a touch index.
			if (analogData.isActive && Input.GetTouch(eventData.pointerId).fingerId != fingerId)
			{
				eventData.pointerDrag = null;
			}
			else
			{
				eventData.pointerDrag = base.gameObject;
				prevStatus = analogData.isActive;
				analogData.isActive = true;
				fingerId = Input.GetTouch(eventData.pointerId).fingerId;
				currPointerId = eventData.pointerId;
				if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
				{
					// The start point is the stick's screen position, scaled by the same
					// CanvasScale as the touch in OnDrag so both are in one unit.
					firstTouchPos = analogstick.rectTransform.position * Values.Instance.CanvasScale;
				}
				else
				{
					firstTouchPos = camera.WorldToScreenPoint(analogstick.rectTransform.position) * Values.Instance.CanvasScale;
				}
				analogstick.sprite = pressedSprite;
			}
		}
		else
		{
			eventData.pointerDrag = null;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (Input.touchCount > 0)
		{
			// Touch indices shift when other fingers lift, so the index is looked up again by
			// fingerId on each drag.
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (fingerId == Input.GetTouch(i).fingerId)
				{
					currPointerId = i;
					break;
				}
			}
		}
		if (!analogData.isActive || currPointerId <= -1 || Input.touchCount <= currPointerId)
		{
			return;
		}
		jsPos = Input.GetTouch(currPointerId).position * Values.Instance.CanvasScale - firstTouchPos;
		currDistance = Vector3.Distance(jsPos, Vector3.zero);
		if (currDistance <= MAX_DISTANCE)
		{
			base.transform.localPosition = jsPos;
		}
		else
		{
			// Atan only spans -90 to 90 degrees, so for negative x both components are negated.
			// For example, jsPos (-150, -200) with radius 100 ends at (-60, -80).
			float angle = Mathf.Atan(jsPos.y / jsPos.x);
			if (jsPos.x < 0f)
			{
				base.transform.localPosition = new Vector3(MAX_DISTANCE * (0f - Mathf.Cos(angle)), MAX_DISTANCE * (0f - Mathf.Sin(angle)), 0f);
			}
			else
			{
				base.transform.localPosition = new Vector3(MAX_DISTANCE * Mathf.Cos(angle), MAX_DISTANCE * Mathf.Sin(angle), 0f);
			}
		}
		base.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (analogData.isActive)
		{
			Deactivate();
			eventData.pointerDrag = null;
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// A finger sliding onto the stick with no drag target starts a drag as if it had begun
		// here.
		if (eventData.pointerId > -1 && eventData.pointerDrag == null && eventData.pointerEnter == base.gameObject)
		{
			OnBeginDrag(eventData);
		}
	}
}
