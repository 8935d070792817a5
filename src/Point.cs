/*
 * Holds a 3D position and an index that starts at 0.
 */
using UnityEngine; 

public class Point 
{
	public int index = 0;	
	public Vector3 position;
	 
	public Point(Vector3 position)
	{
		this.position = position; 
	}
}
