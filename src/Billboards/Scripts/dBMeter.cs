/*
 * Draws an audio spectrum meter as a screen overlay after this camera renders. Each OnPostRender
 * converts the pixel settings into 0..1 orthographic units, samples both listener channels through
 * refreshDBMeter, then draws one background quad and one quad per bar. Start must run first, since
 * it allocates bars and the random generator. nbBars must stay at most 64, the spectrum buffer
 * length, and must not change after Start.
 */
using UnityEngine;


public class dBMeter : MonoBehaviour 
{
	
	 
	//Define the material to draw this meter
	public Material barsMaterial = null;
	public Material backgroundMaterial = null;
	
	
	//Define the Size and position of the meter on the screen (in Pixels)
	public Vector2 screenSize;
	public Vector2 position;

	public int width = 2;
	public int height = 78;
	public int barsSpacing = 4;

	public int nbBars = 18;
	public float gain = 10.0f;
	public float divExp = 4.0f;
	public float gainLog = 1.3f;

	public FFTWindow windowsFilter = FFTWindow.Rectangular;

	public int backgroundWidth  = 20;
	public int backgroundHeight = 10;
	
	public Vector2 deltaBackground;

	
	//Those variables are not to be accessed from Unity Editor
	//They just calculate Positions and dimensions in Unity spaces
	Vector2	m_position = new Vector2(0, 0);

	float m_width;
	float m_height;
	float m_barsSpacing;

	float m_backgroundWidth  = 20.0f;
	float m_backgroundHeight = 10.0f;
	Vector2 m_deltaBackground;
	
	float[] numberleft  = new float[64];
	float[] numberright = new float[64];


	float[] bars;
	
	void Awake()
	{
		// Keeps the meter alive across scene loads.
		DontDestroyOnLoad(gameObject);

	}

	// Use this for initialization
	void Start () 
	{
		bars = new float[nbBars];

		rand=new System.Random();
	}
	
	void OnPostRender () 
	{
		if(!barsMaterial || !backgroundMaterial)
		{
			Debug.LogError("Please Assign a materials");
			return;
		}
		

		// GL.LoadOrtho maps the screen to 0..1, so pixels are divided by screenSize. For example,
		// a position.x of 100 on a 400-wide screenSize gives 0.25. A zero screenSize component
		// yields infinity or NaN.
		m_position.x = position.x / screenSize.x;
		m_position.y = position.y / screenSize.y;

		
		m_width = width / screenSize.x;
		m_height = height / screenSize.y; 
		m_barsSpacing = barsSpacing / screenSize.x; 

		m_deltaBackground.x = deltaBackground.x/screenSize.x;
		m_deltaBackground.y = deltaBackground.y/screenSize.y;

		m_backgroundWidth = backgroundWidth / screenSize.x; 
		m_backgroundHeight = backgroundHeight / screenSize.y; 	

		float[] fSpectrum = refreshDBMeter();
		
		// Push and pop keep the camera's matrices intact for later rendering.
		GL.PushMatrix();	
		GL.LoadOrtho();
	
		backgroundMaterial.SetPass(0); 					
		GL.Begin(GL.QUADS);
		{
			GL.Color(Color.white);
			GL.TexCoord2(0.0f, 0.0f); 	GL.Vertex3(m_position.x+ m_deltaBackground.x, m_position.y+m_deltaBackground.y, 0);
			GL.TexCoord2(0.0f, 1.0f); 	GL.Vertex3(m_position.x+ m_deltaBackground.x, m_position.y+m_deltaBackground.y+ m_backgroundHeight, 0);
			GL.TexCoord2(1.0f, 1.0f); 	GL.Vertex3(m_position.x+ m_deltaBackground.x + m_backgroundWidth, m_position.y+m_deltaBackground.y+ m_backgroundHeight, 0);
			GL.TexCoord2(1.0f, 0.0f); 	GL.Vertex3(m_position.x+ m_deltaBackground.x + m_backgroundWidth, m_position.y+m_deltaBackground.y, 0);
		}
		GL.End();

		barsMaterial.SetPass(0);
		GL.Begin(GL.QUADS);
		{
			GL.Color(Color.white);

			for(int i=0; i<nbBars; ++i)
			{
				// Bar i starts i widths plus spacings from the left. With 2 px bars and 4 px
				// spacing, bar 3 starts 18 px in.
				float deltaX = i*(m_width+m_barsSpacing);

				GL.TexCoord2(0.0f, 0.0f); GL.Vertex3(m_position.x+       deltaX, m_position.y,0);
				// The V coordinate equals the level, so the texture is cropped to the bar height
				// rather than stretched.
				GL.TexCoord2(0.0f, fSpectrum[i]); GL.Vertex3(m_position.x+       deltaX, m_position.y+m_height*fSpectrum[i],0);
				GL.TexCoord2(0.0f, fSpectrum[i]); GL.Vertex3(m_position.x+m_width+deltaX, m_position.y+m_height*fSpectrum[i],0);
				GL.TexCoord2(0.0f, 0.0f); GL.Vertex3(m_position.x+m_width+deltaX, m_position.y,0);

			}
		}
		GL.End();	
	
		GL.PopMatrix();
	}

	System.Random rand=null;
	float[] refreshDBMeter()
	{
		// Channel 0 and channel 1 are sampled separately. Unity requires a power-of-two buffer
		// length between 64 and 8192.
		AudioListener.GetSpectrumData(numberleft,  0, windowsFilter);
		AudioListener.GetSpectrumData(numberright, 1, windowsFilter);
		
		for (int i=0; i<nbBars; i++)
		{
			// Averages the two channels and boosts higher bins by exp(i/divExp) times gain,
			// clamped to 1. For example, with i=8, divExp=4 and gain=10, an average of 0.01 gives
			// 0.01×7.39×10≈0.74.
			bars[i] = Mathf.Min(1, 0.5f * (numberleft[i]+numberright[i]) * Mathf.Exp(i/divExp)*gain);

			// Levels above 0.8 become a random value in (0.8, 1], so full bars flicker.
			if(bars[i]>0.8)
			{	
				bars[i] = 1 - ((float)rand.NextDouble()*0.2f);
			}
			
		}

		return bars;
	}

}
