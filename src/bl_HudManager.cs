/*
 * Keeps one screen-space marker per registered target and reuses marker objects through a pool.
 * CreateHud takes a widget from the pool or instantiates the HudMark prefab. RemoveHud and
 * UpdateHud return widgets to the pool. In each LateUpdate, when a camera and LocalPlayer exist,
 * every visible target with an active GameObject gets its alpha pulsed and its marker placed,
 * clamped inside the screen margins, sized by distance and filled in. Other widgets have their
 * marker deactivated but stay in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class bl_HudManager : MonoBehaviour
{
	[SerializeField]private HudMark _hudMark;
	[SerializeField]private Sprite _arrowSprite;
	private Camera _mainCamera;

	/// <summary>
	/// Main Camera componet
	/// </summary>
	private Camera mainCamera
	{
		get
		{
			if(_mainCamera == null)
			{
				_mainCamera = Camera.main;
			}
			return _mainCamera;
		}
	}

	/// <summary>
	/// Hud size
	/// </summary>
	[SerializeField]private float _iconSize = 60;

	/// <summary>
	/// Minimum size of hud when far to target 
	/// </summary>
	[SerializeField]private float _minIconSize = 20;

	[SerializeField]private float _leftOffset = 30;

	[SerializeField]private float _rightOffset = 30;

	[SerializeField]private float _bottomOffset = 50;

	[SerializeField]private float _topOffset = 20;

	/// <summary>
	/// uncheck if your hud icon are out of screen when ennemi is behind
	/// </summary>
	public bool ApplyTrigonometryHack = false;

	/// <summary>
	/// ref to this component
	/// </summary>
	static bl_HudManager _instance;

	/// <summary>
	/// hud list
	/// </summary>
	[SerializeField]private List<HudWidget> _huds = new List<HudWidget>();

	/// <summary>
	/// Huds Pool list
	/// </summary>
	[SerializeField]private List<HudWidget> _hudsPool = new List<HudWidget>();

	/// <summary>
	/// Local player transform, used to measure the distance to each target
	/// </summary>
	[HideInInspector]
	public Transform LocalPlayer;

	/// <summary>
	/// Starts with an empty handler, so CreateHud can invoke it without a null check.
	/// </summary>
	public event Action<HudWidget> OnWidgetAdd = widget => { };

	[Serializable]
	public class HudWidget
	{
		public bl_HudInfo info;
		public HudMark hud;
	}

	/// <summary>
	/// Reference to this component
	/// </summary>
	public static bl_HudManager instance
	{
		get 
		{
			if(_instance == null)
			{
				// The manager is looked up in the scene on first access and then cached.
				_instance = FindObjectOfType<bl_HudManager>();
			}
			return _instance;
		}
	}

	void LateUpdate()
	{
		if(mainCamera == null)
			return;

		if(LocalPlayer == null)
			return;

		if(_huds == null || _huds.Count == 0)
		{
			return;
		}

		for (int i = 0; i < _huds.Count; i++) 
		{
			if(_huds[i] != null)
			{
				if(_huds[i].info != null && !_huds[i].info.Hide && _huds[i].info.m_Target != null && _huds[i].info.m_Target.gameObject.activeSelf )
				{
					PulseHudColor(_huds[i].info);
					UpdateHud(_huds[i]);
				}
				else
				{
					// The widget stays in _huds, and UpdateHud shows it again once its target is
					// visible.
					_huds[i].hud.gameObject.SetActive(false);
				}
			}
		}
	}

	void OnDestroy()
	{
		// Clearing the static makes the next access to instance search the scene again.
		_instance = null;
	}

	void UpdateHud(HudWidget hudWidget)
	{
		if(hudWidget != null && hudWidget.info != null && hudWidget.info.m_Target == null)
		{
			PoolWidget(hudWidget);
			return;
		}

		Vector3 pos = mainCamera.WorldToScreenPoint(hudWidget.info.m_Target.position);

		// A z at or below zero means the target is behind the camera. The point is mirrored and
		// projected along its direction from the screen centre so it lands at an edge. For
		// example, at 1920x1080 the point (500,300) becomes (1420,-780), and its direction from
		// the centre is about (0.33,-0.94). The result is near (1276,-366), and the clamp below
		// moves it to y = 50.
		if(pos.z <= 0)
		{
			pos.x = Screen.width - pos.x;
			pos.y = pos.y - Screen.height;
			
			float screenR = (float)Screen.width/(float)Screen.height;
			
			Vector3 center = new Vector3((Screen.width/2),(Screen.height/2),0f);
			
			Vector3 direction = new Vector3(pos.x,pos.y,0f) - center;

			// Vector2.Angle is unsigned, so the angle is between 0 and π radians. With the hack
			// on, x is divided by its cosine and y by its sine.
			float angle = Vector2.Angle(Vector2.right, new Vector2( direction.normalized.x , direction.normalized.y )) * Mathf.Deg2Rad;
			
			pos = new Vector3((direction.normalized.x * Screen.width/2f)/ (ApplyTrigonometryHack ? Mathf.Cos(angle) : 1 ) ,(screenR * direction.normalized.y * Screen.height/2f)/ (ApplyTrigonometryHack ? Mathf.Sin(angle) : 1 ) ,
			                     0) + center;
			
		}

		hudWidget.hud.gameObject.SetActive(true);
		// The offsets are pixel margins that keep every marker at least that far inside each
		// screen edge.
		pos.x = Mathf.Clamp(pos.x, _leftOffset, Screen.width - _rightOffset);
		pos.y = Mathf.Clamp(pos.y, _bottomOffset, Screen.height - _topOffset);
		pos.z = 0;
		hudWidget.hud.transform.position = pos;
		float distance = Vector3.Distance(LocalPlayer.position, hudWidget.info.m_Target.position);
		float resizeD = 2000f;
		//Scale of icon
		float scale = ((resizeD - distance)/resizeD);
		Sprite spriteToUse = hudWidget.info.sprite;
		Color colourToUse = hudWidget.info.m_Color;

		float spriteSize = Mathf.Clamp(_iconSize * scale, _minIconSize, _iconSize);
		DisconnectStatusMonitor monitor = hudWidget.info.m_Target.GetComponent<DisconnectStatusMonitor>();
		if(monitor != null)
		{
			spriteToUse = monitor.isDisconnected ? monitor.disconnectSprite : hudWidget.info.sprite;
			colourToUse = monitor.isDisconnected ? monitor.iconColor : hudWidget.info.m_Color;
			// Any target with a monitor uses the disconnect sprite's pixel width as its size,
			// whether or not it is disconnected, instead of the distance-based size.
			spriteSize = monitor.disconnectSprite.rect.width;
		}

		hudWidget.hud.Initialize(sprite: spriteToUse,
			spriteSize: spriteSize, 
			text: hudWidget.info.m_Text, 
			distance: hudWidget.info.ShowDistance ? string.Format("{0} m", (int)distance) : string.Empty);

		hudWidget.hud.ChangeColor(colourToUse);
	}

	void PulseHudColor(bl_HudInfo hud)
	{
		if(!hud.isPalpitin)
		{
			// A hud that does not pulse is forced fully opaque.
			hud.m_Color.a = 1;
			return;
		}

		//If Color A = to 0
		if(hud.m_Color.a <= 0){hud.tip = false;}
		//If Color A = to 255
		else if(hud.m_Color.a >= 1){hud.tip = true;}
		
		if(!hud.tip)
		{
			hud.m_Color.a += Time.deltaTime * 0.5f;
		}
		else
		{
			hud.m_Color.a -= Time.deltaTime * 0.5f;
		}
	}

	public void CreateHud(bl_HudInfo info)
	{
		// Infos with an m_ResizeDistanceStart of zero or less are ignored and get no widget.
		if(info.m_ResizeDistanceStart <= 0)
			return;

		var widget = GetWidget();
		widget.info = info;

		OnWidgetAdd(widget);
	}

	/// <summary>
	/// quit the huds
	/// </summary>
	/// <param name="hudInfo"></param>
	public void RemoveHud(bl_HudInfo hudInfo)
	{
		// Only the first widget holding this exact info is pooled.
		var widget = _huds.Find(x => x.info == hudInfo);
		if(widget != null)
		{
			PoolWidget(widget);
		}
	}

	/// <summary>
	/// get hud from pool
	/// </summary>
	/// <returns></returns>
	HudWidget GetWidget()
	{
		HudWidget hud = null;

		// New markers are parented to this object and use font size 20. Pooled ones are taken from
		// the front of the pool and reactivated.
		if(_hudsPool.Count == 0)
		{
			hud = new HudWidget();
			hud.hud = Instantiate(_hudMark, transform);
			hud.hud.SetFontSize(20);
		}
		else
		{
			hud = _hudsPool[0];
			_hudsPool.RemoveAt(0);
			hud.hud.gameObject.SetActive(true);
		}
		_huds.Add(hud);
		return hud;
	}

	public HudWidget GetWidgetByTarget(GameObject target)
	{
		// Matches by GameObject and returns null when no widget matches.
		return _huds.Find(h => h.info.m_Target != null && h.info.m_Target.gameObject == target);
	}

	void PoolWidget(HudWidget widget)
	{
		if(_huds.Contains(widget))
		{
			_huds.Remove(widget);
		}
		widget.hud.gameObject.SetActive(false);
		// The widget keeps its old info until GetWidget hands it out and CreateHud replaces it.
		_hudsPool.Add(widget);
	}
}
