/*
 * Shows the banner as world-space geometry instead of GUI. LPSPlane builds a camera-facing quad
 * with its own material, box collider and click detector, and LPSBanner pairs two of them: a
 * banner plane and a smaller transparent cross plane parented to it. BannerClick raycasts from the
 * main camera on each release of Fire1 and raises its event when its own object is hit. LPSPlane
 * forwards that as OnClick, and LPSBanner then opens the URL or, for the cross, closes the banner.
 * Sizes are given in pixels and converted to world units from the camera distance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BannerClick : MonoBehaviour
{
	public event LPSManager.EventHandler OnButtonDown;

	void Update()
	{
		// Casts a ray from the camera through the pointer position projected one unit ahead, up to
		// 1000 units; only a hit on this object's own transform counts.
		if (Input.GetButtonUp("Fire1"))
		{
			Vector3 _ClickPos = Input.mousePosition;
			Vector3 _WorldPos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(_ClickPos.x, _ClickPos.y, 1));
			Vector3 _CameraPos = Camera.mainCamera.transform.position;
			Vector3 _RayDir = (_WorldPos - _CameraPos).normalized;
			RaycastHit _HitObject = new RaycastHit();
			if (Physics.Raycast(_CameraPos, _RayDir, out _HitObject, 1000))
			{
				if (_HitObject.transform.GetHashCode() == transform.GetHashCode())
				{
					OnClickBanner();
				}
			}
		}
	}

	void OnClickBanner()
	{
		if (OnButtonDown != null)
		{
			OnButtonDown();
		}
	}
}

public class LPSPlane
{
	GameObject m_BannerObject = null;

	Mesh m_PlaneMesh = null;

	Vector2 m_BannerSize = Vector2.zero;

	Vector2 m_PlaneSize = Vector2.zero;

	BannerClick m_BannerClick = null;

	public event LPSManager.EventHandler OnClick;

	public LPSPlane(Vector2 iSize, string iShaderName = "VertexLit")
	{
		// The camera is reset to the origin with identity rotation and unit scale while the plane
		// is built. The plane therefore lands one unit in front of it, facing it, and is sized at
		// that distance. The camera transform is restored at the end, but the plane is not
		// parented to it and keeps its world position.
		Transform _Camera = Camera.mainCamera.transform;

		Vector3 _OldPostion = _Camera.position;
		Quaternion _OldRotation = _Camera.rotation;
		Vector3 _OldScale = _Camera.localScale;

		//Setting Capture base
		_Camera.position = Vector3.zero;
		_Camera.rotation = Quaternion.identity;
		_Camera.localScale = Vector3.one;

		m_BannerObject = new GameObject(this.GetType().ToString());
		GameObject.DontDestroyOnLoad(m_BannerObject);

		//Create plane mesh
		m_PlaneMesh = CreatePlaneMesh(m_BannerObject);

		//Apply position and rotation
		m_BannerObject.transform.position = _Camera.position + _Camera.forward;
		m_BannerObject.transform.LookAt(_Camera, _Camera.up);

		//Create Material
		Material _Material = CreateMaterial(iShaderName);

		// 設定顏色，讓Banner更為明亮
		float c = (100.0f / 255.0f);
		_Material.SetColor("_Emission", new Color(c, c, c, 0));

		SetBannerSize(iSize);

		//Add Collider
		BoxCollider _BoxCollider= m_BannerObject.AddComponent<BoxCollider>();
		// The collider uses the world size computed by SetBannerSize just above, so that call must
		// come first.
		_BoxCollider.size = new Vector3(m_PlaneSize.x, m_PlaneSize.y, 0.1f);


		//Add Banner Click
		m_BannerClick = m_BannerObject.AddComponent<BannerClick>();
		m_BannerClick.OnButtonDown += OnButtonDown;

		//Reset capture base
		_Camera.position = _OldPostion;
		_Camera.rotation = _OldRotation;
		_Camera.localScale = _OldScale;
		
	}

	public GameObject BannerObject
	{
		get
		{
			return (m_BannerObject);
		}
	}

	bool active
	{
		get
		{
			return (m_BannerObject.active);
		}

		set
		{
			if (m_BannerObject == null)
			{
				return;
			}
			m_BannerObject.SetActiveRecursively(value);
		}
	}

	/// <summary>
	/// Detaches from the click component's event; this runs only when the garbage collector
	/// reclaims the object.
	/// </summary>
	~LPSPlane()
	{
		m_BannerClick.OnButtonDown -= OnButtonDown;
	}

	void OnButtonDown()
	{
		if (this.OnClick != null)
		{
			this.OnClick();
		}
	}

	void UpdateBannerMesh(GameObject iObject, Vector2 iPlaneSize)
	{
		SetBannerSize(iPlaneSize);
	}

	Mesh CreatePlaneMesh(GameObject iGameObject)
	{
		MeshFilter _MeshFilter = iGameObject.GetComponent<MeshFilter>();

		if (_MeshFilter == null) _MeshFilter = iGameObject.AddComponent<MeshFilter>();


		//Create and assign plane mesh out the plane
		Mesh _Mesh = new Mesh();
		// Vertices start at zero and get real positions from SetBannerSize; the two triangles use
		// the corner order drawn in SetMeshVertices.
		_Mesh.vertices = new Vector3[] {
			Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero
		};	
		_Mesh.triangles = new int[] { 0, 3, 2, 0, 1, 3 };
		_Mesh.normals = new Vector3[] {
			Vector3.forward, Vector3.forward, Vector3.forward, Vector3.forward
		};

		_MeshFilter.sharedMesh = _Mesh;

		SetUV(_Mesh, new Rect(0, 0, 1, 1));

		return (_Mesh);
	}

	Material CreateMaterial(string iShaderName)
	{
		MeshRenderer _Renderer = m_BannerObject.GetComponent<MeshRenderer>();

		if (_Renderer == null) _Renderer = m_BannerObject.AddComponent<MeshRenderer>();

		Material _Material = new Material(Shader.Find(iShaderName));

		_Renderer.material = _Material;

		return (_Material);
	}


	/// <summary>
	/// One screen pixel's world span at the plane's distance, times the pixel count: if a pixel
	/// spans 0.002 units, 400 pixels give 0.8.
	/// </summary>
	Vector3 TransformToPlaneSize(float iPixelWidth, float iPixelHeight)
	{
		float _PlaneDis = GetCameraDistance();

		Vector3 _ScreenRange = Camera.mainCamera.ScreenToWorldPoint(new Vector3(1, 1, _PlaneDis)) - Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, 0, _PlaneDis));
		
		return (new Vector3(_ScreenRange.x * iPixelWidth, _ScreenRange.y * iPixelHeight, 1));
	}

	/// <summary>
	/// Corners sit symmetrically around the offset, so the quad is centred on it.
	/// </summary>
	void SetMeshVertices(Mesh iMesh, float iWidth, float iHeight, Vector2 iPositionOffset)
	{
		float _HalfWidth = iWidth * 0.5f;
		float _HalfHeight = iHeight * 0.5f;

		//    1--0
		//    |  |
		//    3--2
		iMesh.vertices = new Vector3[] {
			new Vector3(iPositionOffset.x + _HalfWidth, iPositionOffset.y + _HalfHeight, 0),
			new Vector3(iPositionOffset.x - _HalfWidth, iPositionOffset.y + _HalfHeight, 0),
			new Vector3(iPositionOffset.x + _HalfWidth, iPositionOffset.y - _HalfHeight, 0),
			new Vector3(iPositionOffset.x - _HalfWidth, iPositionOffset.y - _HalfHeight, 0)
		};
	}

	/// <summary>
	/// Vertices 0 and 1 take the top edge of the rect and 2 and 3 the bottom, with 0 and 2 on its
	/// left.
	/// </summary>
	void SetUV(Mesh iMesh, Rect iUV)
	{
		iMesh.uv = new Vector2[] {
			new Vector2(iUV.x, iUV.y + iUV.height),
			new Vector2(iUV.x + iUV.width, iUV.y + iUV.height),
			new Vector2(iUV.x, iUV.y),
			new Vector2(iUV.x + iUV.width, iUV.y),
		};
	}

	float GetCameraDistance()
	{
		return (Vector3.Distance(Camera.mainCamera.transform.position, m_BannerObject.gameObject.transform.position));

	}

	public void OpenBanner()
	{
		m_BannerObject.SetActiveRecursively(true);
	}

	public void CloseBanner()
	{
		m_BannerObject.SetActiveRecursively(false);
	}

	public void SetBannerSize(Vector2 iSize)
	{
		m_BannerSize = iSize;

		// The pixel size is kept for GetBannerSize while the vertices are rebuilt in world units.
		m_PlaneSize = TransformToPlaneSize(m_BannerSize.x, m_BannerSize.y);

		//Set Vertices
		SetMeshVertices(m_PlaneMesh, m_PlaneSize.x, m_PlaneSize.y, Vector2.zero);

	}
	
	public Vector2 GetBannerSize()
	{
		return (m_BannerSize);
	}

	public void SetPosition(Vector2 iPos)
	{
	}

	public void SetTexture(Texture iTexture)
	{
		MeshRenderer _Renderer = m_BannerObject.GetComponent<MeshRenderer>();

		if (_Renderer != null)
		{
			_Renderer.material.mainTexture = iTexture;
		}
	}

	public bool IsOpen()
	{
		return (active);
	}
}

public class LPSBanner : ITeldatiaLPSBanner
{
	LPSPlane m_Plane = null;

	LPSPlane m_Cross = null;

	GameObject m_Banner = null;

	protected bool m_IsInit = false;

	public LPSBanner()
	{
		m_IsInit = true;
		m_Plane = new LPSPlane(LPSDataManager.Instance.bastBannerSize);
		// The cross is a fixed 64 by 64 transparent plane pushed 0.1 units along its forward axis
		// and parented to the banner, so opening, closing and scaling the banner also affect it.
		m_Cross = new LPSPlane(new Vector2(64, 64), "Transparent/VertexLit");

		m_Cross.BannerObject.transform.position += m_Cross.BannerObject.transform.forward * 0.1f;

		m_Cross.BannerObject.transform.parent = m_Plane.BannerObject.transform;

		m_Plane.OnClick += OnBannerDown;
		m_Cross.OnClick += OnCloseBanner;

		m_Banner = m_Plane.BannerObject;
		// The start position centres the banner's pixel size on the screen.
		SetPosition((new Vector2(Screen.width, Screen.height) - m_Plane.GetBannerSize()) * 0.5f);

		SerCrossTexture();
		m_IsInit = false;
	}

	string m_URL = null;
	public string URL
	{
		get
		{
			return m_URL;
		}

		set
		{
			m_URL = value;
		}
	}

	void SerCrossTexture()
	{
		Texture2D _Cross = Resources.Load("Image/LPS_Close_Buttom", typeof(Texture2D)) as Texture2D;

		m_Cross.SetTexture(_Cross);
	}

	void OnCloseBanner()
	{
		CloseBanner();
		LPSDataManager.Instance.TimerStop();
	}

	void OnBannerDown()
	{
		Application.OpenURL(URL);
		TeldatiaTrhead.Start(Serverreport());
	}

	IEnumerator Serverreport()
	{
		// Waits one frame, so the click log is sent after OpenURL has been called.
		yield return null;
		LPSServerManager.Instance.ServerRequest(LPSServerManager.ServerCMD.PageViewLog_Type2, string.Empty, null);
	}

	public bool IsOpen()
	{
		return (m_Banner.active);
	}

	public void OpenBanner()
	{
		LPSDataManager.Instance.TimerStart();
		m_Banner.SetActiveRecursively(true);
	}

	public void CloseBanner()
	{
		m_Banner.SetActiveRecursively(false);
	}

	public void SetBannerSize(Vector2 iSize)
	{
		Vector2 _BastSize = m_Plane.GetBannerSize();
		Vector3 _TheScale = m_Banner.transform.localScale;
		// Scale is relative to the plane's base size; e.g. base 400 wide and a request of 800
		// doubles x.
		_TheScale.x = iSize.x / _BastSize.x;
		_TheScale.y = iSize.y / _BastSize.y;

		m_Banner.transform.localScale = _TheScale;
	}

	public Vector2 GetBannerSize()
	{
		Vector2 _BastSize = m_Plane.GetBannerSize();
		Vector3 _TheScale = m_Banner.transform.localScale;

		// Reverses SetBannerSize: base pixel size times the current scale.
		return (new Vector2(_BastSize.x * _TheScale.x, _BastSize.y * _TheScale.y));
	}

	public void SetPosition(Vector2 iPos)
	{
		m_Plane.SetPosition(iPos);

		Vector2 _CrossPos = iPos;
		// With the banner at 100,50, 400 wide, and a 64 cross, the cross goes to 468,18, centred
		// on the top-right corner.
		_CrossPos.x = iPos.x + m_Plane.GetBannerSize().x - m_Cross.GetBannerSize().x * 0.5f;
		_CrossPos.y = iPos.y - m_Cross.GetBannerSize().y * 0.5f;
		m_Cross.SetPosition(_CrossPos);
	}

	public void SetTexture(Texture iTexture)
	{
		m_Plane.SetTexture(iTexture);
	}

	public void SetBannerURL(string iURL)
	{
		this.URL = iURL;
	}

	public bool IsInit()
	{
		return (m_IsInit);
	}

	public void SetADID(int iADID)
	{

	}
}
