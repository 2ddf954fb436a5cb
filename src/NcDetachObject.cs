/*
 * Ver 0.93
 * 
 */
using UnityEngine;
//------------------------------------------------------------------------

public class NcDetachObject : NcEffectBehaviour
{
	/// <summary>
	/// Separate object whose speed and active state follow this component's effect calls.
	/// </summary>
	public GameObject		m_LinkGameObject = null;


	/// <summary>
	/// Adds a new NcDetachObject to parentObj, links it to linkObject and returns it.
	/// </summary>
	public static NcDetachObject Create(GameObject parentObj, GameObject linkObject)
	{
		NcDetachObject script = parentObj.AddComponent<NcDetachObject>();
		script.m_LinkGameObject = linkObject;

		return script;
	}


	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
		// Speed changes are forwarded to the linked object only at runtime; otherwise nothing
		// happens.
		if (bRuntime)
		{
			NsEffectManager.AdjustSpeedRuntime(m_LinkGameObject, fSpeedRate);
		}
	}


	public override void OnSetActiveRecursively(bool bActive)
	{
		// Activation is forwarded only when a linked object is set.
		if (m_LinkGameObject != null)
		{
			NsEffectManager.SetActiveRecursively(m_LinkGameObject, bActive);
		}
	}
}
//--------------------------------------
