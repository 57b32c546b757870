/*
 * In package-delivery mode, counts box-tagged colliders near a point on every physics step, and
 * flags game over when that count differs from NumObjsPlaced before the level is done.
 */
using UnityEngine;

public class BoxChecker : MonoBehaviour {

	public Transform location;
    bool IsPackageDeliveryMode = false;
    public int NumObjsPlaced = 6;

    void Awake()
    {
        // Checked once at startup; an unset ChapterNo reads as 1, so only chapter 2 turns the
        // check on.
        if (PlayerPrefs.GetInt("ChapterNo", 1) == 2)
        {
            IsPackageDeliveryMode = true;
        }
    }

	void FixedUpdate ()
    {
	    if(IsPackageDeliveryMode)
        {
            // Radius 2 is in world units, and a box with several colliders counts once per
            // collider.
            Collider[] colliders = Physics.OverlapSphere(location.position, 2);
            int boxCount = 0;

            foreach (Collider col in colliders)
            {
                if (col.gameObject.tag == "box")
                {
                    boxCount++;
                }
            }

            //makes sure the number of boxes inside the circle matches NumObjsPlaced
            if (boxCount != NumObjsPlaced)
            {
                if(!finishScript.LevelDone)
                    gameOver.GameIsOver = true;
            }
        }
	}
}
