using UnityEngine;

/// <summary>
/// Holds references for a return to the menu; Update does nothing yet.
/// </summary>
public class gotomenu : MonoBehaviour {
	public Camera cMainCamera;
	RaycastHit rHit;
	Ray rRay;
    public ScreenTranstition sScreenTranstition;
	
	// Use this for initialization
	void Start () {
	}
    // Update is called once per frame
    void Update()
    {
    }
}
