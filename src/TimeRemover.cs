/*
 * Calls the Handler event once, after Duration seconds of real time have passed since Start, then
 * clears it so it never fires again.
 */
using Entitas;
using UnityEngine;

public class TimeRemover : MonoBehaviour
{
	public float Duration;
	private float StartTime;
	public delegate void DestroyHandler();
	public event DestroyHandler Handler;
	void Start () {
	    StartTime = Time.realtimeSinceStartup;
	}

    // Update is called once per frame
    void Update () {
        if (Time.realtimeSinceStartup - StartTime >  Duration && Handler != null)
        {
            Handler();    
            Handler = null;
        }
	}
}
