using UnityEngine;

public class GunAiming : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// A z rotation of 90 turns up into -x, so shots go left.
    /// </summary>
    public void AimLeft() {
        transform.eulerAngles = new Vector3(0, 0, 90);
        Debug.Log(transform.rotation.eulerAngles);
    }

    /// <summary>
    /// -90 turns up into +x, so shots go right.
    /// </summary>
    public void AimRight() {
        transform.eulerAngles = new Vector3(0, 0, -90);
    }
}
