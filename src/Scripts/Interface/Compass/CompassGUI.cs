/*
 * Draws the projection's icon in the compass rectangle and then the store link. Assigning
 * Parameters.Reference is what resizes both rectangle (using the Alpha texture) and Button, so the
 * layout code must set it.
 */
using UnityEngine;

public partial class CompassGUI : MonoBehaviour
{
	public partial class CompassParameters
	{
		public Texture Alpha;
		public TelverioTools.RelativeButton rectangle;
		public SphereProjection Ambisonos;
		
		protected Rect mReference;
		
		public Rect Reference
		{
			get
			{
				return this.mReference;
			}
			set
			{
				this.mReference = value;
				// Writing mReference directly would skip these resizes and leave the old
				// positions.
				this.rectangle.updateSize(this.mReference,this.Alpha);
				this.Button.updateSize(this.mReference);
			}
		}
	};
	
	public CompassParameters Parameters;
	
	// Use this for initialization
	private void Start ()
	{}
	
	// Update is called once per frame
	private void Update ()
	{
	}
	
	public void Display()
	{
		GUI.DrawTexture(this.Parameters.rectangle.Position, Parameters.Ambisonos.Icon, ScaleMode.ScaleAndCrop, true);
		DisplayStoreLink();
	}
}
