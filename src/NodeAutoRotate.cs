/*
 * Spins its object every frame about local -Z by speed degrees per second.
 */
using UnityEngine;
/// <summary>
/// 脚本级实现物体自动旋转
/// </summary>
public class NodeAutoRotate:MonoBehaviour
{
	/// <summary>
	/// 旋转速度
	/// </summary>
	public float speed;
	
	void Start ()
	{
		
	}

    void Update() 
    {
        transform.Rotate(Vector3.back, Time.deltaTime * speed, Space.Self);
    }
}
