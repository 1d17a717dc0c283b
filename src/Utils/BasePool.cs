using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace peldador.Utils
{
	/// <summary>
	/// Pre-creates inactive copies of a model under one object that survives scene loads; elements
	/// return to it when they signal their action has finished.
	/// </summary>
	public abstract class BasePool
	{
		List<PoolElement> mPool_In = new List<PoolElement>();
		List<PoolElement> mPool_Out = new List<PoolElement>();
		GameObject mPoolObject;

		string mPoolName;
		int mInitialSize;
		bool mIsInitialized;

		public BasePool(string poolName, int initialSize) {
			// pool setup
			mPoolName = poolName;
			mInitialSize = initialSize;
		}

		public void Initialize()
		{
			// Running it more than once has no effect; Pop and Recharge need it done first because
			// elements are parented to the pool object.
			if (!mIsInitialized) {
				mIsInitialized = true;
				//
				// create gameobject pool
				//
				mPoolObject = new GameObject(mPoolName);
				Object.DontDestroyOnLoad(mPoolObject);
				
				// instantiate loop
				for (int i = 0; i < mInitialSize; i++) {
					CreateElementAndIncPool();
				}
			}
		}
		protected abstract Object GetModelObject();

		// instantiate model and store it in 'in' queue
		private void CreateElementAndIncPool() {
			Object model = GetModelObject();
			Object instance = Object.Instantiate(model);
			GameObject gameObject = instance as GameObject;
			// The model must be a GameObject with a PoolElement.
			PoolElement poolElement = gameObject.GetComponent<PoolElement>();

			// set new element as 'pushed'
			Push(poolElement, justCreated: true);

			// store it in queue
			AddInQueue(poolElement);
		}

		// push or 'out' a pool element from queue
		private void Push(PoolElement poolElement, bool justCreated) {
			//
			// remove action finished handler
			//
			poolElement.PoolElementActionFinished -= HandlePoolElementActionFinished;
			
			//
			// set pool element's transform under pool object
			//
			poolElement.transform.parent = mPoolObject.transform;
			// Resets the local transform so a reused element does not keep where it was last
			// placed.
			poolElement.transform.localPosition = Vector3.zero;
			poolElement.transform.localRotation = Quaternion.identity;
			poolElement.transform.localScale = Vector3.one;
		}

		// store a pool element in queue
		private void AddInQueue(PoolElement poolElement) {
			mPool_In.Add(poolElement);
			mPool_Out.Remove(poolElement);
			
			// 	set it as inactive
			poolElement.gameObject.SetActive(false);
		}

		// pull from queue & enable
		public PoolElement Pop() {
			if (mPool_In.Count == 0) {
				UnityEngine.Debug.LogWarning("Pool (" + mPoolName + ") had no ready pre-instantiated element and had to create one. Consider increasing the pool's initial size.");
				CreateElementAndIncPool();
				// The target size grows, so Recharge keeps this many elements ready from then on.
				mInitialSize++;
			}
			
			PoolElement poolElement = mPool_In[0];
			
			// remove it from queue
			mPool_In.RemoveAt(0);
			
			// and store it in another
			mPool_Out.Add(poolElement);
			
			// subscribe to action finished handler
			poolElement.PoolElementActionFinished += HandlePoolElementActionFinished;
			
			poolElement.gameObject.SetActive(true);
			
			return poolElement;
		}

		private void HandlePoolElementActionFinished(PoolElement poolElement) {
			Push(poolElement, justCreated: false);
			AddInQueue(poolElement);
		}

		public void Recharge() {
			// Adds new elements until the ready count reaches the target size; elements in use are
			// not counted.
			while (mPool_In.Count < mInitialSize) {
				CreateElementAndIncPool();
			}
		}
	}
}
