/*
 * Gives an atlas-backed mesh a shared material and atlas path, then refreshes its view.
 */
using UnityEngine;

public class DMTPMeshTexture : TPMeshTexture 
{
	public void Create(Material mat, string atlasPath)
	{
		GetComponent<Renderer>().sharedMaterial = mat;
		atlas = atlasPath;
		UpdateView();
	}
}
