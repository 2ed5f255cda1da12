/*
 * Keeps the main camera's x on a registered target while its y and z stay fixed.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
    GameObject target;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Outside the open range between these bounds the camera holds its last position.
        if (target != null 
            && target.transform.position.x > -126.72f 
            && target.transform.position.x < 155.3f) {
            camera.transform.position = new Vector3(target.transform.position.x, camera.transform.position.y, camera.transform.position.z);
        }
	}
    public void RegisterTarget(GameObject targetObject) {
        target = targetObject;
    }
}
