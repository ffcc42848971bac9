/*
 * Static helpers that give a renderer its own material copy and read or write a named color
 * property on a material.
 */
using UnityEngine;

namespace Alrenix.Framework
{
public static class MaterialColorHelper
{
	public static Material GetTempMaterial(AlrenixAnimationWrapper wrapper, Material material, GameObject forceGameObject = null)
	{
		// The copy is returned even when no renderer receives it, for example when forceGameObject
		// lacks the matching renderer type.
		Material matCopy = new Material(material);

			// The mesh renderer takes priority over the particle system; forceGameObject redirects
			// the copy to its own renderer of the same kind.
			if (wrapper.renderer != null)
			{
				if (forceGameObject != null)
				{
					MeshRenderer forceRenderer = forceGameObject.GetComponent<MeshRenderer>();
					if (forceRenderer != null)
					{
						forceRenderer.material = matCopy;
					}
				}
				else
				{
					wrapper.renderer.material = matCopy;
				}
			}
			else if (wrapper.particleSystem != null)
			{
				if (forceGameObject != null)
				{
					ParticleSystemRenderer forceRenderer = forceGameObject.GetComponent<ParticleSystemRenderer>();
					if (forceRenderer != null)
					{
						forceRenderer.material = matCopy;
					}
				}
				else
				{
					wrapper.particleSystem.material = matCopy;
				}

			}

		return matCopy;
	}

	public static Color GetColor(Material mat, string materialId)
	{
        if(materialId == "_Color")
        {
            return mat.color;
        }

        // A property reading as Color.clear (0,0,0,0) comes back as opaque black (0,0,0,1).
        if (mat.GetColor(materialId) != Color.clear)
    {
        return mat.GetColor(materialId);
    }

    return Color.black;
	}

	public static void SetColor(Material mat, Color colour, string materialId)
	{
		mat.SetColor(materialId, colour);
	}
}
}
