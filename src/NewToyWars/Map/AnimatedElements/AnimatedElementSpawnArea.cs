using UnityEngine;
using System;
using peldador.Utils;
using FullInspector;

namespace peldador.NewToyWars.Map.AnimatedElements
{
	/// <summary>
	/// Representa uma área onde elementos animados vão ser gerados, dando a ilusão de estar havendo movimento no cenário
	/// </summary>
	public class AnimatedElementSpawnArea : BaseBehavior
	{

		/// <summary>
		/// Ponto final contado a partir do transform ao qual esse componente pertence
		/// </summary>
		[HideInInspector]
		public Vector2 EndPoint { get { return _endPoint; } }
	
		[SerializeField]
		private Vector2 _endPoint;
		[SerializeField]
		private float _generationInterval;
		[SerializeField]
		private BaseAnimatedElementGenerator _generator;

		private Bounds mSpawnArea;
	
		/// <summary>
		/// Keeps the interval from going negative when edited in the inspector.
		/// </summary>
		void OnValidate ()
		{
			_generationInterval = Mathf.Clamp (_generationInterval, 0, float.PositiveInfinity);
		}
	
		void Start ()
		{
			Vector3 localPosition = transform.localPosition;
			// The box spans from the local origin to EndPoint; for EndPoint (4, 2) the center is
			// (2, 1) and the spawn range is x 0..4, y 0..2.
			mSpawnArea = new Bounds (new Vector3 (EndPoint.x / 2, EndPoint.y / 2, localPosition.z), (Vector3)EndPoint);
		
			// Spawning repeats on the scheduler at the set interval until OnDestroy removes the
			// callback.
			GameTimeScheduler.Schedule (GameTimeScheduler.ScheduleType.Normal, SpawnElement, _generationInterval);
		}
	
		private void SpawnElement ()
		{
			Vector3 toSpawn = new Vector3 (UnityEngine.Random.Range (mSpawnArea.min.x, mSpawnArea.max.x), UnityEngine.Random.Range (mSpawnArea.min.y, mSpawnArea.max.y), transform.localPosition.z);
		
			_generator.Generate (mSpawnArea, transform, toSpawn);
		}


		/// <summary>
		/// Unregisters the callback so the scheduler does not keep calling a destroyed component.
		/// </summary>
		private void OnDestroy ()
		{
			GameTimeScheduler.RemoveAll (SpawnElement);
		}
	}
}
