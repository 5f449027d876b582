using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject WaterPrefab;
    public GameObject IslandPrefab;

    Vector3 bottomLeft;
    Vector3 topRight;

	// Use this for initialization
	void Start ()
    {
        // Determine the southwest corner, which will be an approximation
        // of the bottom left of the viewport
        bottomLeft = GetComponent<Camera>().ScreenToWorldPoint(Vector3.zero);

        // Determine the northeast corner, which will be an approximation
        // of the top right of the viewport
        topRight = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight, 0));

        spawnWater();
        spawnWalls();
        spawnIsland();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void spawnWater()
    {
        GameObject sea = new GameObject("Sea");

        float width = topRight.x - bottomLeft.x;
        // Same as topRight.y minus bottomLeft.y; ScreenToWorldPoint of the pixel origin gives the
        // bottom-left, so this is positive.
        float height = -(bottomLeft.y - topRight.y);

        float prefabSize = WaterPrefab.GetComponent<Renderer>().bounds.size.x;
        
        // Compute the number of rows and cols based on width of  the 
        // water object and the viewport size
        int cols = (int)(width / prefabSize) + 1;
        // Adding one tile covers the remainder; with a width of 17.8 and 2-unit tiles, cols is 9
        // and covers 18 units.
        int rows = (int)(height / prefabSize) + 1;

        // Determine starting position for spawning a tile so that it
        // fills the viewport
        Vector3 startPosition = new Vector3(-(cols / 2f) * prefabSize + (prefabSize / 2), rows / 2f * prefabSize - (prefabSize / 2), 2);

        for(int i = 0; i < cols; ++i)
        {
            for(int j = 0; j < rows; ++j)
            {
                GameObject water = Instantiate(WaterPrefab,  new Vector3(startPosition.x + i * prefabSize, startPosition.y - j * prefabSize, startPosition.z), GetComponent<Camera>().transform.rotation) as GameObject;

                // Keep the scene organized
                water.transform.SetParent(sea.transform, true);
            }
        }
    }

    void spawnWalls()
    {
        GameObject wallParent = new GameObject("Walls");

        GameObject leftWall = new GameObject("LeftWall");
        BoxCollider2D leftWallCollider = leftWall.AddComponent<BoxCollider2D>();
        // Height is the viewport height plus one, so the side walls overlap the top and bottom
        // walls at the corners.
        leftWallCollider.size = new Vector2(1, -(bottomLeft.y - topRight.y) + 1);
        // Position the wall half its width left of the viewport
        leftWall.transform.position = new Vector3(bottomLeft.x - (leftWallCollider.size.x / 2), transform.position.y);
        leftWall.transform.SetParent(wallParent.transform, true);
        // BallMovement identifies the side walls by name, so "LeftWall" and "RightWall" must keep
        // these names; CannonBall uses the tag.
        leftWall.tag = "Wall";

        GameObject rightWall = new GameObject("RightWall");
        BoxCollider2D rightWallCollider = rightWall.AddComponent<BoxCollider2D>();
        rightWallCollider.size = new Vector2(1, -(bottomLeft.y - topRight.y) + 1);
        rightWall.transform.position = new Vector3(topRight.x + (rightWallCollider.size.x / 2), transform.position.y);
        rightWall.transform.SetParent(wallParent.transform, true);
        rightWall.tag = "Wall";

        GameObject topWall = new GameObject("TopWall");
        BoxCollider2D topWallCollider = topWall.AddComponent<BoxCollider2D>();
        topWallCollider.size = new Vector2(topRight.x - bottomLeft.x + 1,1);
        topWall.transform.position = new Vector3(transform.position.x, topRight.y + (topWallCollider.size.y / 2));
        topWall.transform.SetParent(wallParent.transform, true);
        topWall.tag = "Wall";

        GameObject bottomWall = new GameObject("BottomWall");
        BoxCollider2D bottomWallCollider = bottomWall.AddComponent<BoxCollider2D>();
        bottomWallCollider.size = new Vector2(topRight.x - bottomLeft.x + 1,1);
        bottomWall.transform.position = new Vector3(transform.position.x, bottomLeft.y - (bottomWallCollider.size.y / 2));
        bottomWall.transform.SetParent(wallParent.transform, true);
        bottomWall.tag = "Wall";
    }

    void spawnIsland()
    {
        // Places the island just above the top of the view, 0.2 units past the edge.
        Vector3 position = new Vector3(0, topRight.y + 0.2f, 0);
        GameObject island = Instantiate(IslandPrefab, position, Quaternion.identity) as GameObject;
    }
}
