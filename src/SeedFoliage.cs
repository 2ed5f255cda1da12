/*
 * Plants a flower where a left mouse click hits a collider, if the player has flowers in stock and
 * the hit lies within maxDistance of this object.
 */
using UnityEngine;

public class SeedFoliage : MonoBehaviour {
    public float maxDistance;
    public Object flower;

    Vector2 playerPos;
    Vector2 mousePos;
    Vector2 vecDist;
    float distance;

    Camera camera;
    Ray ray;
    RaycastHit hit;
    Vector3 hitPoint;

    // Use this for initialization
    void Start () {
        camera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }
	
	// Update is called once per frame
	void Update () {

        if (StatsManager.getFlowers() > 0 && Input.GetMouseButtonDown(0)) {
            playerPos = new Vector2(transform.position.x, transform.position.y);
            mousePos = Input.mousePosition;

            ray = camera.ScreenPointToRay(new Vector3(mousePos.x, mousePos.y, 0));
            // Clicks over empty space plant nothing and spend no flower.
            if (!Physics.Raycast(ray, out hit)) {
                return;
            }
            hitPoint = hit.point;

            vecDist = new Vector2(playerPos.x - hitPoint.x, playerPos.y - hitPoint.y);

            // Distance uses x and y only, e.g. this object at (0,0) and a hit at (3,4) gives 5.
            distance = Mathf.Sqrt(vecDist.x*vecDist.x + vecDist.y*vecDist.y);
            if (distance < maxDistance) {
                
                // The flower is placed at z 0, registered for influence checks, then one stocked
                // flower is spent.
                GameObject obj = (GameObject)Instantiate(flower, new Vector3(hitPoint.x, hitPoint.y, 0), Quaternion.identity);
                FlowerCollection.GetInstance().AddFlower(obj);
                StatsManager.reduceFlowers();
                Debug.Log("You have crossed the line!");
            }
        }
	
	}
}
