/* 
 * Ver 1.4
 */


using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif


public class NcDontActive : NcEffectBehaviour
{
	void Awake()
	{
		gameObject.SetActive(false);
	}


	void OnEnable()
	{
		gameObject.SetActive(false);
	}
}
