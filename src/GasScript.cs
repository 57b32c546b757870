/*
 * Each physics step, adds 100 to the car's speed for every touch held on the gas pedal, and sets
 * the speed to zero when such a touch ends.
 */
using UnityEngine;

public class GasScript : MonoBehaviour {
    public GUITexture gasPedal;
    public jCar car;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
        foreach (Touch touch in Input.touches)
        {
            if (gasPedal.GetComponent<GUITexture>().HitTest(touch.position) && touch.phase != TouchPhase.Ended)
            {
                car.speed = car.speed + 100;
            }
            else if (gasPedal.GetComponent<GUITexture>().HitTest(touch.position) && touch.phase == TouchPhase.Ended)
            {
                car.speed = 0;
            }
        }
	}
}
