/*
 * Generate asks the subclass to build the object, which may also shift the spawn position through
 * the ref parameter. It then parents the object to the given transform and places it at that
 * position in the parent's local space. Last, it lets the subclass react once the object is
 * positioned.
 */
using UnityEngine;
using peldador.Utils;

namespace peldador.NewToyWars.Map.AnimatedElements
{
	/// <summary>
	/// Classe que gera uma instancia de um gameobject animado
	/// </summary>
	public abstract class BaseAnimatedElementGenerator
	{
	
		public void Generate (Bounds spawnArea, Transform parentTransform, Vector3 localPositionToSpawn)
		{
			GameObject generated = CustomizedGenerate (spawnArea, ref localPositionToSpawn);
			generated.transform.parent = parentTransform;
			generated.transform.localPosition = localPositionToSpawn;

			OnGeneratedElementPositioned (spawnArea, generated);
		}

		protected abstract GameObject CustomizedGenerate (Bounds spawnArea, ref Vector3 localPositionToSpawn);
		protected abstract void OnGeneratedElementPositioned (Bounds spawnArea, GameObject gameObject);
	
	}


}
