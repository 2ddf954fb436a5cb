using UnityEngine;

/// <summary>
/// Every callback here is empty, so attaching it changes nothing.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{


	void Awake()
	{
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void FixedUpdate()
	{
	}


	public void LateUpdate()
	{
	}

	void OnDrawGizmos()
	{}

}
