/*
 * Every frame, including in edit mode, publishes this object's world x-scale and position as
 * global shader values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlanetUniform : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		Shader.SetGlobalFloat("PlanetScale", base.transform.lossyScale.x);
		Shader.SetGlobalVector("PlanetPos", new Vector4(base.transform.position.x, base.transform.position.y, base.transform.position.z, 1f));
	}
}
