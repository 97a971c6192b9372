/*
 * Light that fades in and out through coroutines. They are started by name so that StopCoroutine
 * with the same string can cancel them in Init and on restart. EchoLight's dist is kept equal to
 * the light's range.
 */
using UnityEngine;
using System.Collections;

public class SpecialFallingObjectLight : MonoBehaviour 
{
	private const float IlluminationAniDuration = 1.0f;
	private const float IlluminationAniDelay = 0.5f;

	private Transform _transform;
	private Light _light;
	private EchoLight _echoLight;
	
	public Transform GetTransform() { return _transform;}
	
	void Awake()
	{
		_transform = transform;
		_light = GetComponent<Light>();
		_echoLight = GetComponent<EchoLight>();

		_light.color = new Color(0, 0, 0, 0);
	}
	
	public void Init()
	{
		StopCoroutine("EnumStartIllumination");
		StopCoroutine("EnumStopIllumination");
		
		// Detaches the light and moves it to the world origin.
		_transform.parent = null;
		_transform.position = Vector3.zero;
		
		_light.color = new Color(0, 0, 0, 0);
		_light.intensity = 0;
		_light.range = _echoLight.dist = 0;
	}
	
	public void StartIllumination(Color color, float targetIntensity, float range)
	{
		_light.color = color;
		_light.intensity = 0;
		_light.range = _echoLight.dist = range;

		StopCoroutine("EnumStartIllumination");
		StartCoroutine("EnumStartIllumination", targetIntensity);
	}
	IEnumerator EnumStartIllumination(float targetIntensity)
	{
		// Waits 0.5 seconds, then raises the intensity over about one second as the ratio climbs
		// by deltaTime. The loop exits below 1, so the last line sets the exact target.
		yield return new WaitForSeconds(IlluminationAniDelay);

		float intensityRatio = 0;
		while(intensityRatio < IlluminationAniDuration)
		{
			_light.intensity = intensityRatio * targetIntensity;

			intensityRatio += (Time.deltaTime / IlluminationAniDuration);

			yield return null;
		}

		_light.intensity = targetIntensity;
	}
	
	public void StopIllumination(float duration)
	{
		StopCoroutine("EnumStopIllumination");
		StartCoroutine("EnumStopIllumination", duration);
	}
	IEnumerator EnumStopIllumination(float duration)
	{
		float intensityRatio = 1.0f;
		float startIntensity = _light.intensity;
		while(intensityRatio > 0)
		{
			_light.intensity = intensityRatio * startIntensity;
			
			// With a duration of 0 the ratio jumps below zero, so the fade finishes after one
			// frame.
			intensityRatio -= (Time.deltaTime / duration);

			yield return null;
		}

		_light.intensity = 0;

		// The range is cleared only once the fade has finished, so the light keeps its reach while
		// dimming.
		_light.range = _echoLight.dist = 0;
	}
}
