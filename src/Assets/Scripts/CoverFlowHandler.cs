/*
 * Holds the delegates that CoverFlow calls when covers change or drags start or stop.
 */
using UnityEngine;

public class CoverFlowHandler : MonoBehaviour {
    
    public CurrentCover SetCurrentCover ;
    public StartCover HandleStartCover ;
    public EndCover HandleStopCover ;
    
}
