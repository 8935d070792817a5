/*
 * Destroys its GameObject lifetime seconds after Start, so lifetime has to be set before Start
 * runs.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {
	public float lifetime;
	void Start()
	{
		Invoke("DestroyMe", lifetime);
	}
	 
	void DestroyMe()
	{
		Destroy(gameObject);
	}
}
