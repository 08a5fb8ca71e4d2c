/*
 * Connects to the CoverFlowHandler on the same object at start so that a cover selection applies
 * the lightmaps for Index and Catalog unless ForSolutions is set; start and stop cover events do
 * nothing.
 */
using UnityEngine;

public class LightmapManager : MonoBehaviour {

    public int Index;
    public string Catalog;
    public bool ForSolutions;
    public string[] SolutionsList;

	// Use this for initialization
	void Start () {
	
		CoverFlowHandler script = this.GetComponent<CoverFlowHandler>();
		script.SetCurrentCover = CurrentCover;
        script.HandleStartCover = Nope;
        script.HandleStopCover = Nope;
	}

	public void CurrentCover(int pIndex)
	{
        if (ForSolutions)
        {
        }
        else
        {
		    TelverioTools.SetLightMaps(Index, Catalog);
        }
	}
    public void Nope()
    {
    }
}
