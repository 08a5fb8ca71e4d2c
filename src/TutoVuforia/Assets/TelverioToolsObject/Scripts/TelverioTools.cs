using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Helper class
/// </summary>
public class TelverioTools
{
	/// <summary>
	/// Load the texture from path
	/// </summary>
	/// <param name="pTexturePath">Path.</param>
	/// <param name="pTexture">Texture.</param>
	public static void LoadTexture(String pTexturePath, Texture2D pTexture)
	{
		// On Android the path is expected to contain a '!' as in a jar:file URL into the package.
		// The part after it names a cache subfolder, and a path with no '!' makes Split(...)[1]
		// throw.
		if (Application.platform == RuntimePlatform.Android)
		{
			String fileName = Path.GetFileName(pTexturePath);
			Debug.Log("PATH DE L'APPLICATION : " + Application.dataPath);
			Debug.Log("NOM DU FICHIER : " + fileName);
			// For example, a directory ending in "base.apk!/assets/img" gives temporaryCachePath +
			// "/assets/img/".
			String realPath = Application.temporaryCachePath + Path.GetDirectoryName(pTexturePath).Split('!')[1] + "/";

			Debug.Log("PATH GARDE : "+realPath);

			// An existing cached copy is reused, so a changed source is fetched again only after
			// the cache is cleared.
			if (!File.Exists(realPath+fileName))
			{
				WWW www = new WWW(pTexturePath);
				// Blocks the calling thread until the download completes.
				while (!www.isDone) {}
				if (!Directory.Exists(realPath))
				{
					Directory.CreateDirectory(realPath);
				}
				
				File.WriteAllBytes(realPath+fileName, www.bytes);
				Debug.Log("CREATE FILE : "+realPath+fileName);
			}	
			
			// From here on, Android reads the cached local copy like every other platform.
			pTexturePath = realPath+fileName;
		}
		
		FileStream fileStream;
		byte[] imageUserListBuffer;
		int totalLength;
		int startIndex =0;
		
		
		// Read may return fewer bytes than asked, hence the loop; 0 means end of file and stops
		// it.
		fileStream = new FileStream(pTexturePath, FileMode.Open, FileAccess.Read);
		imageUserListBuffer = new byte[fileStream.Length];
		
		totalLength = (int)fileStream.Length;
		
		while ( totalLength > 0)
		{
			int bytesRead = fileStream.Read(imageUserListBuffer,startIndex, totalLength);
			if ( bytesRead == 0 ) break;
			startIndex += bytesRead;
			totalLength -= bytesRead;
		}
		totalLength = imageUserListBuffer.Length;
		
		// LoadImage resizes pTexture to the decoded image, and the caller's texture is changed in
		// place.
		pTexture.LoadImage(imageUserListBuffer);
		pTexture.wrapMode = TextureWrapMode.Clamp;
		fileStream.Close();
		fileStream = null;
		imageUserListBuffer = null;

	}
	
	/// <summary>
	/// Loads the texture PNG.
	/// </summary>
	/// <param name="pTexturePath">Texture path.</param>
	/// <param name="pTexture">Texture.</param>
	public static void LoadTexturePNG(String pTexturePath, Texture2D pTexture)
	{
		// ".png" is appended here, so callers pass the path without an extension.
		LoadTexture(pTexturePath+".png",pTexture);
	}
	
	/// <summary>
	/// Clamps the angle.
	/// </summary>
	/// <returns>The angle.</returns>
	/// <param name="pAngle">P angle.</param>
	/// <param name="pMin">P minimum.</param>
	/// <param name="pMax">P max.</param>
	public static float ClampAngle(float pAngle, float pMin, float pMax) 
	{
		// Plain linear clamp with no angle wrapping: -10 in 0..360 gives 0, not 350.
		return Mathf.Clamp(pAngle, pMin, pMax);
	}
	
	/// <summary>
	/// Clamps the vector3.
	/// </summary>
	/// <returns>The vector3.</returns>
	/// <param name="pVector">P vector.</param>
	/// <param name="pMin">P minimum.</param>
	/// <param name="pMax">P max.</param>
	public static Vector3 ClampVector3(Vector3 pVector, Vector3 pMin, Vector3 pMax)
	{
		// Each axis is clamped on its own; (5,-2,1) in (0,0,0)..(3,3,3) gives (3,0,1).
		float x = Mathf.Clamp(pVector.x, pMin.x, pMax.x);
		float y = Mathf.Clamp(pVector.y, pMin.y, pMax.y);
		float z = Mathf.Clamp(pVector.z, pMin.z, pMax.z);
		
		return new Vector3(x,y,z);
	}
	
	/// <summary>
	/// Helper structure for localized texture
	/// </summary>
	[System.Serializable]
	public class LocalizedTexture
	{
		/// <summary>
		/// The localized texture.
		/// </summary>
		public Texture2D Lang;
		
		/// <summary>
		/// The english texture.
		/// </summary>
		public Texture2D En;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizedTexture"/> class.
		/// </summary>
		public LocalizedTexture()
		{
			Lang = null;
			En = null;
		}
		
		/// <summary>
		/// Gets the current texture.
		/// </summary>
		/// <returns>The current texture.</returns>
		public Texture2D GetCurrentTexture()
		{
			// Only Lang is returned; En is not consulted.
			return Lang;
		}
	}
	
	/// <summary>
	/// Helper structure for texture size
	/// </summary>
	[System.Serializable]
	public class TextureSize
	{
		/// <summary>
		/// The width.
		/// </summary>
		public int Width;
		
		/// <summary>
		/// The height.
		/// </summary>
		public int Height;
		
		/// <summary>
		/// Converts to vector2.
		/// </summary>
		/// <returns>The vector2.</returns>
		public Vector2 ToVector2()
		{
			return new Vector2(Width, Height);
		}
	}

	/// <summary>
	/// Structure for button definition
	/// </summary>
	[System.Serializable]
	public class IhmButton
	{
		/// <summary>
		/// Coordinates definition
		/// </summary>
		public enum SystemCoords {ABSOLUE, RELATIVE};
		
		/// <summary>
		/// The scene.
		/// </summary>
		public string Scene;
		
		/// <summary>
		/// The button.
		/// </summary>
		public LocalizedTexture Button;
		
		/// <summary>
		/// The position.
		/// </summary>
		public Rect Position;
		
		/// <summary>
		/// The Coordinate system
		/// </summary>
		public SystemCoords Coordinate;
		
		/// <summary>
		/// For RELATIVE, Position is read as fractions of pScreenSize and overwritten in pixels, so
		/// a second call scales it again. For example, x 0.5 in a rect at x 100 with width 800
		/// gives 500. ABSOLUE leaves Position unchanged.
		/// </summary>
		public void updateSize(Rect pScreenSize)
		{
			if (Coordinate == SystemCoords.RELATIVE)
			{
				Position.x = Position.x * pScreenSize.width + pScreenSize.x;
				Position.y = Position.y * pScreenSize.height + pScreenSize.y;
				Position.width = Position.width * pScreenSize.width;
				Position.height = Position.height * pScreenSize.height;
				return;
			}
		}
	}
	
	/// <summary>
	/// Structure for button definition
	/// </summary>
	[System.Serializable]
	public class IhmButtonLocal
	{
		/// <summary>
		/// Coordinates definition
		/// </summary>
		public enum SystemCoords {ABSOLUE, RELATIVE};
		
		/// <summary>
		/// The button.
		/// </summary>
		public Texture2D Icon;
		
		/// <summary>
		/// The position.
		/// </summary>
		public Rect Position;
		
		/// <summary>
		/// The Coordinate system
		/// </summary>
		public SystemCoords Coordinate;
		
		/// <summary>
		/// Same conversion as IhmButton.updateSize, with the same once-only rule.
		/// </summary>
		public void updateSize(Rect pScreenSize)
		{
			if (Coordinate == SystemCoords.RELATIVE)
			{
				Position.x = Position.x * pScreenSize.width + pScreenSize.x;
				Position.y = Position.y * pScreenSize.height + pScreenSize.y;
				Position.width = Position.width * pScreenSize.width;
				Position.height = Position.height * pScreenSize.height;
				return;
			}
		}
	}
	
	//Language definition
	[System.Serializable]
	public enum Language 
	{ 
		/// <summary>
		/// The local language.
		/// </summary>
		LOCAL, 
		
		/// <summary>
		/// The english language.
		/// </summary>
		ENGLISH 
	}
	
	/// <summary>
	/// Structure for relative position definition
	/// </summary>
	[System.Serializable]
	public class RelativePosition
	{
		/// <summary>
		/// Define the possible anchor point
		/// </summary>
		public enum AnchorPoint {TOP, BOTTOM, LEFT, RIGHT, TOP_LEFT, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_RIGHT, CENTER};
		/// <summary>
		/// Origin is a fraction of the screen rect; Anchor picks which point of the icon is placed
		/// on it.
		/// </summary>
		public Vector2 Origin;
		public AnchorPoint Anchor;
		
		protected Rect mPosition;
		public Rect Position
		{
			get
			{
				return mPosition;
			}
			
			set
			{
				mPosition = value;
			}
		}
		
		/// <summary>
		/// Rect is a struct and Position returns a copy, so single fields can only be changed
		/// through these setters.
		/// </summary>
		public void setX(float x)
		{
			mPosition.x = x;
		}
		
		public void setY(float y)
		{
			mPosition.y = y;
		}
		
		public void setWidth(float width)
		{
			mPosition.width = width;
		}
		
		public void setHeight(float height)
		{
			mPosition.height = height;
		}
		
		/// <summary>
		/// Compute new position
		/// </summary>
		/// <param name="pScreenSize">P screen dimensions</param>
		public void updateSize(Rect pScreenSize, Texture2D pIcon)
		{	
			//Compute origin relative to screen dimensions
			Vector2 vOrigin = Vector2.zero;
			// Origin (0.5,1) in a 1024x768 rect at 0,0 gives (512,768).
			vOrigin.x = Origin.x * pScreenSize.width + pScreenSize.x;
			vOrigin.y = Origin.y * pScreenSize.height + pScreenSize.y;
			
			//shift to anchor position
			switch (Anchor)
			{
				
			// The BOTTOM cases subtract the height, so y grows downward: TOP keeps the icon's top
			// edge on the origin and BOTTOM its bottom edge.
			case AnchorPoint.TOP:
				vOrigin.x -= pIcon.width/2f;
				break;
				
			case AnchorPoint.BOTTOM:
				vOrigin.x -= pIcon.width/2f;
				vOrigin.y -= pIcon.height;
				break;
				
			case AnchorPoint.LEFT:
				vOrigin.y -= pIcon.height/2f;
				break;
				
			case AnchorPoint.RIGHT:
				vOrigin.x -= pIcon.width;
				vOrigin.y -= pIcon.height/2f;
				break;
				
			case AnchorPoint.TOP_LEFT:
				break;
				
			case AnchorPoint.TOP_RIGHT:
				vOrigin.x -= pIcon.width;
				break;
				
			case AnchorPoint.BOTTOM_LEFT:
				vOrigin.y -= pIcon.height;
				break;
				
			case AnchorPoint.BOTTOM_RIGHT:
				vOrigin.x -= pIcon.width;
				vOrigin.y -= pIcon.height;
				break;
				
			// A 64x32 icon at (512,768) ends up at (480,752).
			case AnchorPoint.CENTER:
				vOrigin.x -= pIcon.width/2f;
				vOrigin.y -= pIcon.height/2f;
				break;
				
			default:
				break;
			}
			
			// The size always comes from the icon's pixel size, not the screen, so pIcon must not
			// be null.
			mPosition = new Rect(vOrigin.x, vOrigin.y, pIcon.width, pIcon.height);
		}
		
	}
	
	/// <summary>
	/// Structure for relative position definition
	/// </summary>
	[System.Serializable]
	public class RelativeButton
	{
		/// <summary>
		/// Define the possible anchor point
		/// </summary>
		public enum AnchorPoint {TOP, BOTTOM, LEFT, RIGHT, TOP_LEFT, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_RIGHT, CENTER};
		public Texture2D Icon;
		public Vector2 Origin;
		public AnchorPoint Anchor;
		
		protected Rect mPosition;
		public Rect Position
		{
			get
			{
				return mPosition;
			}

			set
			{
				mPosition = value;
			}
		}

		public void setX(float x)
		{
			mPosition.x = x;
		}
		
		public void setY(float y)
		{
			mPosition.y = y;
		}
		
		public void setWidth(float width)
		{
			mPosition.width = width;
		}
		
		public void setHeight(float height)
		{
			mPosition.height = height;
		}
		
		/// <summary>
		/// Compute new position
		/// </summary>
		/// <param name="pScreenSize">P screen dimensions</param>
		public void updateSize(Rect pScreenSize)
		{
			// Sizes from the Icon field; the overload lets another texture supply the size.
			updateSize(pScreenSize, Icon);
		}

		/// <summary>
		/// Compute new position, sized from the given texture
		/// </summary>
		/// <param name="pScreenSize">P screen dimensions</param>
		/// <param name="Icon">Texture giving the size</param>
		public void updateSize(Rect pScreenSize, Texture Icon)
		{	
			Vector2 vOrigin = Vector2.zero;
			vOrigin.x = Origin.x * pScreenSize.width + pScreenSize.x;
			vOrigin.y = Origin.y * pScreenSize.height + pScreenSize.y;
			
			switch (Anchor)
			{
				
			case AnchorPoint.TOP:
				vOrigin.x -= Icon.width/2f;
				break;
				
			case AnchorPoint.BOTTOM:
				vOrigin.x -= Icon.width/2f;
				vOrigin.y -= Icon.height;
				break;
				
			case AnchorPoint.LEFT:
				vOrigin.y -= Icon.height/2f;
				break;
				
			case AnchorPoint.RIGHT:
				vOrigin.x -= Icon.width;
				vOrigin.y -= Icon.height/2f;
				break;
				
			case AnchorPoint.TOP_LEFT:
				break;
				
			case AnchorPoint.TOP_RIGHT:
				vOrigin.x -= Icon.width;
				break;
				
			case AnchorPoint.BOTTOM_LEFT:
				vOrigin.y -= Icon.height;
				break;
				
			case AnchorPoint.BOTTOM_RIGHT:
				vOrigin.x -= Icon.width;
				vOrigin.y -= Icon.height;
				break;
				
			case AnchorPoint.CENTER:
				vOrigin.x -= Icon.width/2f;
				vOrigin.y -= Icon.height/2f;
				break;
				
			default:
				break;
			}
			
			// Goes through the Position setter, which has the same effect as writing mPosition.
			Position = new Rect(vOrigin.x, vOrigin.y, Icon.width, Icon.height);
		}
		
	}

	/// <summary>
	/// Structure for transition button definition
	/// </summary>
	[System.Serializable]
	public class TransitionButton
	{
		/// <summary>
		/// The button.
		/// </summary>
		public Transform Button;
		
		/// <summary>
		/// The scene.
		/// </summary>
		public CameraManager Scene;
	}
	
	/// <summary>
	/// Structure for scenario button definition
	/// </summary>
	[System.Serializable]
	public class ScenarioButton
	{
		/// <summary>
		/// The button.
		/// </summary>
		public Transform Button;
		
		/// <summary>
		/// The scene.
		/// </summary>
		public string Scene;
	}
	
	/// <summary>
	/// Structure for billboard button definition
	/// </summary>
	[System.Serializable]
	public class BillboardButton
	{
		/// <summary>
		/// The button.
		/// </summary>
		public Billboard2D Button;
		
		/// <summary>
		/// The scene.
		/// </summary>
		public string Scene;
	}
	
	/// <summary>
	/// Structure for menu solution definition
	/// </summary>
	[System.Serializable]
	public class MenuSolution
	{
		public enum State {SHOW, HIDE, ANIMATE};
		
		public float Top;
		public float Left;
		public float Spacing;
		public float Width;
		public float ArrowHeight;
		public Texture2D TextureUp;
		public Texture2D TextureDown;
		public float AnimationDuration;
		[HideInInspector]
		public Rect UpBtn;
		[HideInInspector]
		public Rect DownBtn;
		public Rect[] Buttons;
		[HideInInspector]
		public State CurrentState;
		
		/// <summary>
		/// Top, Left, Spacing, Width and ArrowHeight start as screen fractions and are overwritten
		/// in pixels, so this must run only once. Left and Width scale with screen width, the rest
		/// with height.
		/// </summary>
		public void updateSize()
		{
			Top = Top * Screen.height;
			Left = Left * Screen.width;
			Spacing = Spacing * Screen.height;
			Width = Width * Screen.width;
			ArrowHeight = ArrowHeight * Screen.height;
			
			float posX = Left;
			float posY = Top;
			
			for (int i = 0; i < Buttons.Length; i++)
			{
				// Buttons are squares of side Width, stacked downward with Spacing between them.
				// Only the array length is used; existing Rects are replaced. Top 100, Width 80
				// and Spacing 10 put button 2 at y 280.
				Buttons[i] = new Rect(posX, posY + i * (Width + Spacing), Width, Width);
			}
			
			// The up arrow ends one Spacing above the first button, and the down arrow starts one
			// Spacing below the last.
			UpBtn = new Rect(posX, posY - (ArrowHeight + Spacing), Width, ArrowHeight);
			DownBtn = new Rect(posX, posY + Buttons.Length * (Width + Spacing), Width, ArrowHeight);
			
			CurrentState = State.ANIMATE;
		}
	}
	
	/// <summary>
	/// Structure for zone definition
	/// </summary>
	[System.Serializable]
	public class Zone
	{
		/// <summary>
		/// Define the zone orientation
		/// </summary>
		public enum ZoneOrientation {UP, RIGHT, FORWARD}
		
		/// <summary>
		/// Define the zone side
		/// </summary>
		public enum ZoneSide {NEGATIVE, POSITIVE}
		
		/// <summary>
		/// The zone transform origin.
		/// </summary>
		public Transform Origin;
		
		/// <summary>
		/// The zone orientation
		/// </summary>
		public ZoneOrientation Orientation;
		
		/// <summary>
		/// The side of the plane
		/// </summary>
		public ZoneSide Side;
		
		/// <summary>
		/// The plane constructed from zone orientation and origin.
		/// </summary>
		protected Plane mPlane;
		
		protected Plane mPlane1;
		
		protected Plane mPlane2;
		
		/// <summary>
		/// Construct the plane
		/// </summary>
		public void initZone()
		{
			// Must run before isInZone. The planes capture Origin at this moment, so moving Origin
			// later needs another call.
			Vector3 vOrientation;
			switch (Orientation)
			{
				//Compute orientation
				case ZoneOrientation.UP:
					vOrientation = Origin.up;
					break;
				case ZoneOrientation.RIGHT:
					vOrientation = Origin.right;
					break;
				case ZoneOrientation.FORWARD:
					vOrientation = Origin.forward;
					break;
				default:
					// Reached only for an out-of-range enum value, and falls back to world up.
					vOrientation = new Vector3(0, 1, 0);
					break;
			}
			
			// Transform axes are unit length, so mPlane1 and mPlane2 lie parallel to mPlane, one
			// unit ahead of and one unit behind Origin.
			Vector3 vMax = Origin.position + vOrientation;
			Vector3 vMin = Origin.position - vOrientation;
			
			mPlane = new Plane(vOrientation, Origin.position);
			
			mPlane1 = new Plane(vOrientation, vMax);
			mPlane2 = new Plane(vOrientation, vMin);
		}
		
		/// <summary>
		/// Determines whether this instance is in zone the specified object.
		/// </summary>
		/// <param name="pObject">P object.</param>
		public bool isInZone(Transform pObject)
		{
			switch (Side)
			{
				case ZoneSide.POSITIVE :
					// GetSide is true on the side the normal points to, and NEGATIVE inverts it. A
					// point exactly on the plane is not on the positive side.
					return mPlane.GetSide(pObject.position);
				case ZoneSide.NEGATIVE :
					return !mPlane.GetSide(pObject.position);
				default:
					return false;
			}
		}
		
		/// <summary>
		/// A true pIMinPositive tests against the plane one unit behind (mPlane2); otherwise the
		/// plane one unit ahead (mPlane1). Side applies the same way in both cases.
		/// </summary>
		public bool isInZone(Transform pObject, bool pIMinPositive)
		{
			if (pIMinPositive)
			{
				switch (Side)
				{
				case ZoneSide.POSITIVE :
					return mPlane2.GetSide(pObject.position);
				case ZoneSide.NEGATIVE :
					return !mPlane2.GetSide(pObject.position);
				default:
					return false;
				}
			}
			
			switch (Side)
			{
			case ZoneSide.POSITIVE :
				return mPlane1.GetSide(pObject.position);
			case ZoneSide.NEGATIVE :
				return !mPlane1.GetSide(pObject.position);
			default:
				return false;
			}
		}
	}
	
	/// <summary>
	/// Structure for navigation settings definition
	/// </summary>
	[System.Serializable]
	public class NavigationSettings
	{
		/// <summary>
		/// Define the navigation type available
		/// </summary>
		public enum NavigationType {NONE, HORIZONTAL, VERTICAL, HORIZONTAL_TRAVELING, PANORAMIQUE, ORBITAL, ANIMATED, PATH};
		
		/// <summary>
		/// The type.
		/// </summary>
		public NavigationType Type;
		
		/// <summary>
		/// The initial position.
		/// </summary>
		public GameObject InitialPosition;
		
		/// <summary>
		/// The threshold.
		/// </summary>
		public float Threshold;
		
		/// <summary>
		/// The horizontal parameters.
		/// </summary>
		public HorizontalConstraints HorizontalParameters;
		
		/// <summary>
		/// The vertical parameters.
		/// </summary>
		public VerticalConstraints VerticalParameters;
		
		/// <summary>
		/// The horizontal traveling parameters.
		/// </summary>
		public HorizontalTravelingConstraints HorizontalTravelingParameters;
		
		/// <summary>
		/// The panoramique parameters.
		/// </summary>
		public PanoramiqueConstraints PanoramiqueParameters;
		
		/// <summary>
		/// The orbital parameters.
		/// </summary>
		public OrbitalConstraints OrbitalParameters;
		
		/// <summary>
		/// The animated parameters.
		/// </summary>
		public AnimatedConstraints AnimatedParameters;
		
		/// <summary>
		/// The path parameters
		/// </summary>
		public PathConstraints PathParameters;
		
		/// <summary>
		/// Clamp the navigation.
		/// </summary>
		public bool Clamp;
		
		/// <summary>
		/// The delta.
		/// </summary>
		public float Delta;
		
		/// <summary>
		/// Enable velocity
		/// </summary>
		public bool UseVelocity;
		
		/// <summary>
		/// The velocity.
		/// </summary>
		public float Velocity;
		
		/// <summary>
		/// The inverse x axe.
		/// </summary>
		public bool InverseX;
		
		/// <summary>
		/// The inverse y axe.
		/// </summary>
		public bool InverseY;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="NavigationSettings"/> class.
		/// </summary>
		public NavigationSettings()
		{
			// These defaults are what a newly created instance starts with.
			Type = NavigationType.HORIZONTAL;
			Threshold = 0.1f;
			
			Delta = 0;
			UseVelocity = true;
			Velocity = 0.7f;
		}
		
		/// <summary>
		/// Gets the camera relative position.
		/// </summary>
		/// <returns>The camera relative position.</returns>
		/// <param name="pObject">P object.</param>
		public float GetCameraRelativePosition(Transform pObject)
		{
			// HORIZONTAL types read local x in InitialPosition's space; every other type, NONE
			// included, reads local y. InitialPosition must be set.
			if (Type == NavigationType.HORIZONTAL || Type == NavigationType.HORIZONTAL_TRAVELING)
				return InitialPosition.transform.InverseTransformPoint(pObject.position).x;
			else
				return InitialPosition.transform.InverseTransformPoint(pObject.position).y;
			}
		/// <summary>
		/// Gets the relative position.
		/// </summary>
		/// <returns>The relative position.</returns>
		/// <param name="pObject">P object.</param>
		public Vector3 GetRelativePosition(Transform pObject)
		{
			return InitialPosition.transform.InverseTransformPoint(pObject.position);
		}
	}
	
	/// <summary>
	/// Horizontal constraints.
	/// </summary>
	[System.Serializable]
	public class HorizontalConstraints
	{
		public GameObject Left;
		public GameObject Right;
		public float Factor;
		public float Min;
		public float Max;
		public GameObject Surrogate;
		public GameObject Reference;
		public GameObject BorderMin;
		public GameObject BorderMax;
	}
	
	/// <summary>
	/// Vertical constraints.
	/// </summary>
	[System.Serializable]
	public class VerticalConstraints
	{
		public GameObject Bottom;
		public GameObject Up;
	}
	
	/// <summary>
	/// Horizontal traveling constraints.
	/// </summary>
	[System.Serializable]
	public class HorizontalTravelingConstraints
	{
		public GameObject Left;
		public GameObject Right;
		public GameObject Target;
		public float Factor;
		public float Min;
		public float Max;
	}
	
	/// <summary>
	/// Panoramique constraints.
	/// </summary>
	[System.Serializable]
	public class PanoramiqueConstraints
	{
		public GameObject PhiMin;
		public GameObject PhiMax;
		public GameObject ThetaMin;
		public GameObject ThetaMax;
	}
	
	/// <summary>
	/// Orbital constraints.
	/// </summary>
	[System.Serializable]
	public class OrbitalConstraints
	{
		public GameObject Target;
		public GameObject PhiMin;
		public GameObject PhiMax;
		public GameObject ThetaMin;
		public GameObject ThetaMax;
	}
	
	/// <summary>
	/// Animated constraints.
	/// </summary>
	[System.Serializable]
	public class AnimatedConstraints
	{
		public Zone Switch;
		public Animation Trajectory;
		public GameObject Parent;
		public GameObject Target;
		public float Factor;
	}
	
	[System.Serializable]
	public class PathConstraints
	{
		public BezierPath Trajectory;
		public BezierPath LookAt;
		public float CurrentTime;
		public float Start;
		public float End;
		public float Factor;
	}
	
	//Scene type
	[System.Serializable]
	public enum SceneType 
	{ 
		/// <summary>
		/// The catalog scene type
		/// </summary>
		CATALOG, 
		
		/// <summary>
		/// The scenario scene type
		/// </summary>
		SCENARIO,

		/// <summary>
		/// The catalog scene type showing the solution's 3D model
		/// </summary>
		TYPOGRAPHY_3D
	}
	
	/// <summary>
	/// Sets the light maps.
	/// </summary>
	/// <param name="pIndex">P index.</param>
	/// <param name="pName">P name.</param>
	public static void SetLightMaps(int pIndex, string pName)
	{
		// Only slot pIndex is replaced, and it must be below the current lightmap count. Writing
		// the array back applies the change.
		LightmapData[] newLM = LightmapSettings.lightmaps;
		LightmapData lmData = new LightmapData();

		// pIndex 2 and pName "Hall" load "LightmapFar-2_Hall"; when no such resource exists, the
		// slot gets a null texture.
		lmData.lightmapFar = Resources.Load("LightmapFar-"+pIndex.ToString()+"_"+pName, typeof(Texture2D)) as Texture2D;
		newLM[pIndex] = lmData;
		LightmapSettings.lightmaps = newLM;
	}
	
	public static void DisplayGameObject(GameObject pGame, bool pValue)
	{
		// Only renderers are toggled, including pGame's own; objects stay active and their scripts
		// and colliders keep running.
		Renderer[] rendererComponents = pGame.GetComponentsInChildren<Renderer>();

		foreach (Renderer component in rendererComponents) {
			component.enabled = pValue;
		}
	}
	
	/// <summary>
	/// Prints the XM.
	/// </summary>
	protected static void PrintXML()
	{
		// Logs the configuration, catalogs, IHMs and scenarios in four messages; every
		// TelverioManager collection read here must already be filled.
		Debug.Log("Launcher");
		String strDebug = "Current IHM : "+ TelverioManager.Instance.configuration.ihmName
						+" delay "+ TelverioManager.Instance.configuration.ihmDelay+"\n";
		strDebug += "Catalog : "+ TelverioManager.Instance.configuration.catalog.name+"\n";
		
		foreach(TelverioManager.AppConfig.TypeConfig lType in TelverioManager.Instance.configuration.catalog.types.Values)
		{
			strDebug += "    type : "+ lType.name+"\n";
			foreach(TelverioManager.AppConfig.SolutionConfig lSolution in lType.solutions.Values)
			{
				strDebug += "        "+ lSolution.name+ " : "+ (lSolution.isActive ? "enabled\n" : "disabled\n");
			}
		}
		
		strDebug += "Scenarios : \n";
		foreach(TelverioManager.AppConfig.ScenarioConfig lScenario in TelverioManager.Instance.configuration.scenarios.Values)
		{
			strDebug += "    scenarios : "+ lScenario.name+"\n";
			foreach(TelverioManager.AppConfig.SolutionConfig lSolution in lScenario.solutions.Values)
			{
				strDebug += "        "+ lSolution.name+ " : "+ (lSolution.isActive ? "enabled\n" : "disabled\n");
			}
		}
		
		Debug.Log(strDebug);
		
		
		
		String strCatalog = "BD Catalog :\n";
		foreach(TelverioManager.Catalog lCatalog in TelverioManager.Instance.catalogs.Values)
		{
			strCatalog += "Catalog : "+ lCatalog.name +"\n";
			foreach(TelverioManager.Catalog.Type lType in lCatalog.types.Values)
			{
				strCatalog += "    type : "+ lType.name +"\n";
				foreach(TelverioManager.Catalog.Solution lSolution in lType.solutions.Values)
				{
					strCatalog += "        "+ lSolution.name +" ("+ lSolution.market +") :\n";
					strCatalog += "            "+ lSolution.iconPath.lang +"\n";
					strCatalog += "            "+ lSolution.descriptionPath.lang +"\n";
					strCatalog += "            "+ lSolution.soundPrefix +"\n";
				}
			}
		}
		Debug.Log(strCatalog);
		
		
		String strIHM = "BD IHM :\n";
		foreach(TelverioManager.IHM lIHM in TelverioManager.Instance.ihms.Values)
		{
			strIHM += "IHM : "+ lIHM.name +"\n";
			strIHM += "    Flag\n";
			strIHM += "        "+ lIHM.flag.lang +"\n";
			strIHM += "        "+ lIHM.flag.en +"\n";
			strIHM += "    Home "+ lIHM.home.name +"\n";
			strIHM += "        "+ lIHM.home.backgroundPath.lang +"\n";
			strIHM += "        "+ lIHM.home.backgroundPath.en +"\n";
			strIHM += "        "+ lIHM.home.iconPath.lang +"\n";
			strIHM += "        "+ lIHM.home.iconPath.en +"\n";
			strIHM += "    Catalog "+ lIHM.catalog.name +"\n";
			strIHM += "        "+ lIHM.catalog.backgroundPath.lang +"\n";
			strIHM += "        "+ lIHM.catalog.backgroundPath.en +"\n";
			strIHM += "        "+ lIHM.catalog.iconPath.lang +"\n";
			strIHM += "        "+ lIHM.catalog.iconPath.en +"\n";
			strIHM += "    Scenario "+ lIHM.scenario.name +"\n";
			strIHM += "        "+ lIHM.scenario.backgroundPath.lang +"\n";
			strIHM += "        "+ lIHM.scenario.backgroundPath.en +"\n";
			strIHM += "        "+ lIHM.scenario.iconPath.lang +"\n";
			strIHM += "        "+ lIHM.scenario.iconPath.en +"\n";
		}
		Debug.Log(strIHM);
		
		
		String strScenario = "BD Scenario :\n";
		foreach(TelverioManager.Scenario lScenario in TelverioManager.Instance.scenarios.Values)
		{
			strScenario += "Scenario : "+ lScenario.name +"\n";
			foreach(TelverioManager.Scenario.Solution lSolution in lScenario.solutions.Values)
			{
				strScenario += "    " + lSolution.name +" :\n";
				strScenario += "        Icon\n";
				strScenario += "            "+ lSolution.iconPath.lang +"\n";
				strScenario += "            "+ lSolution.iconPath.en +"\n";
				strScenario += "        Sound\n";
				strScenario += "            "+ lSolution.soundPrefix +"\n";
			}
		}
		Debug.Log(strScenario);
	}
}
