/*
 * One pooled crack sprite from an atlas. Create gives it the shared material and atlas path and
 * hides it. Show picks a frame, places it and scales it to the frame's aspect ratio, and stores a
 * squared radius that IsOverlapTooMuch tests new impact points against.
 */
using UnityEngine;

public class CrackTPObject : TPMeshTexture 
{
	private Transform _transform;
	private Renderer _renderer;

	private float _posX;
	private float _posY;
	private float _minSizeSquare;

	protected override void Awake()
	{
		base.Awake();
		
		_transform = transform;
		_renderer = GetComponent<Renderer>();
	}

	public void Create(Material mat, string atlasPath)
	{
		_renderer.sharedMaterial = mat;
		atlas = atlasPath;
		
		Hide();
	}

	public void Show(string textureName, float posX, float posY, float maxSize)
	{
		texture = textureName;
		UpdateView();

		_posX = posX;
		_posY = posY;
		_transform.localPosition = new Vector3(posX, posY, 0);
		
		// The longer side gets maxSize and the shorter side is scaled by the ratio. For maxSize 2
		// on a 100x50 frame, x is 2 and z is 1.
		float width = TextureAtlas.width;
		float height = TextureAtlas.height;
		if(width > height)
		{
			_minSizeSquare = (maxSize * height) / width;
			_transform.localScale = new Vector3(maxSize, 1, _minSizeSquare);
		}
		else
		{
			_minSizeSquare = (maxSize * width) / height;
			_transform.localScale = new Vector3(_minSizeSquare, 1, maxSize);
		}
		// The shorter side is squared so that IsOverlapTooMuch can compare it with a squared
		// distance. A new point closer to the centre than that shorter side counts as overlapping.
		_minSizeSquare *= _minSizeSquare;

		// The int overload gives a spin of 0 to 358 degrees.
		_transform.localEulerAngles = new Vector3(UnityEngine.Random.Range(0, 359), -90, -90);

		_renderer.enabled = true;
	}
	public void Hide()
	{
		_renderer.enabled = false;
	}

	public bool IsOverlapTooMuch(float posX, float posY)
	{
		float diffPosX = _posX - posX;
		float diffPosY = _posY - posY;
		float weight = diffPosX * diffPosX + 	// (x^2 + y^2)^1/2 보다는 계산하기 쉽도록 비교 대상을 1/2 제곱이 되지 않도록
					   diffPosY * diffPosY;		// (X^2 + Y^2)로 만들어서 계산 시간을 단축 시킨다. 

		// The last position is kept after Hide, but CrackContainer only asks cracks that are in
		// use.
		return weight < _minSizeSquare;
	}
}
