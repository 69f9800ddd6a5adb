using UnityEngine;

public class Flicker : MonoBehaviour {

    private Light _light;

	// Use this for initialization
	void Start () 
    {
        _light = GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The light is on in about 85% of frames, chosen independently each frame.
        _light.enabled = Random.value < 0.85f;
	}
}
