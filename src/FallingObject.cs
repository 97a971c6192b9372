/*
 * Base class for physics objects that fall. Awake caches components into fields that hide the
 * inherited properties of the same names. Init parks the object hidden, kinematic and at the local
 * origin. Shoot makes it visible and dynamic, spins it randomly and places it across the screen
 * width. Pause and Resume act only while the body is dynamic.
 */
using UnityEngine;

public class FallingObject : MonoBehaviour 
{
	protected GameObject gameObject;
    protected Renderer renderer;
	protected Transform transform;
	protected Rigidbody rigidbody;
	protected Collider collider;
	protected MeshFilter meshFilter;
	protected AudioSource audioSource;

	public FallingObjShapeType shapeType { get; set; }
	public FallingObjAbilityType abilityType { get; protected set; }

	protected Color collisionPSColor;
	protected float collisionPSAlpha = 0.2f;

	protected virtual void Awake()
	{
		gameObject = base.gameObject;
        renderer = GetComponent<Renderer>();
		transform = base.transform;
		rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
		meshFilter = GetComponent<MeshFilter>();
		audioSource = GetComponent<AudioSource>();
	}

	protected virtual void Start()
	{
		Init();
	}
	public virtual void Init()
	{
		renderer.enabled = collider.enabled = false;
		audioSource.enabled = false;

		// Only a dynamic body has its velocity cleared and is made kinematic; a body that is
		// already kinematic is left as it is.
		if(!rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.isKinematic = true;
		}

		transform.localPosition = Vector3.zero;
	}
	public virtual void Pause()
	{
		if(rigidbody.isKinematic) 
		{
			return;
		}
		rigidbody.Sleep();
	}
	public virtual void Resume()
    {
		if(rigidbody.isKinematic) 
		{
			return;
		}
		rigidbody.WakeUp();
	}

	public virtual void Shoot(float size)
	{
		renderer.enabled = collider.enabled = audioSource.enabled = true;
		
		rigidbody.isKinematic = false;
		
		// The same random angle is used on all three axes.
		float value = UnityEngine.Random.Range(0, 360);
		
		transform.localEulerAngles = new Vector3(value, value, value);
		
		// Keeps the whole object on screen. With a half width of 3 and size 1, x falls between
		// -2.5 and 2.5.
		value = DMGameManager.ScreenHalfWidthIn3D - size * 0.5f;
		transform.localPosition = new Vector3(UnityEngine.Random.Range(-value, value), 0, 0);
		
		// The int overload gives -10 to 9, applied equally on each axis.
		value = UnityEngine.Random.Range(-10, 10);
		rigidbody.AddTorque(value, value, value);
	}
}
