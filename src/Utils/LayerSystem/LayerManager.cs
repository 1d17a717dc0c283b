/*
 * Keeps a stack of layer GameObjects, each a camera with child LayerSlice objects, and runs their
 * enter and exit transitions. Initialize creates the single persistent instance and derives camera
 * size and screen-to-world scale values. AddLayerOnTop places a layer above the rest and starts
 * its slices; RemoveLayer starts an exit transition or, while the layer is still entering, queues
 * the removal. Update plays each transitioning layer's slices group by group, finishes layers
 * whose slices are all done, and blocks input in the shared InputManager while any active layer is
 * transitioning.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
	public class LayerManager: MonoBehaviour
	{
		public delegate void LayerHandler (GameObject layer);
		
		public static LayerManager Instance { get; private set; }
		/// <summary>
		/// Set by Initialize, scaled up when the screen is relatively taller than the target
		/// resolution.
		/// </summary>
		public static float RequiredOrtographicSize { get; private set; }
		public static int ScreenWidth {
			get {
				return Application.isPlaying ? Screen.width : _sEditorWidth;
			}
		}
		public static int ScreenHeight {
			get {
				return Application.isPlaying ? Screen.height : _sEditorHeight;
			}
		}
		public static float NormalizedScreenHeight { get; private set; }
		public static float NormalizedScreenWidth { get; private set; }
		public static float ScreenHeightNormalizer { get; private set; }
		public static float ScreenWidthNormalizer { get; private set; }
		
		public bool ListenInputs {
			get {
				return this._mListenInputs;
			}
			set {
				this._mListenInputs = value;
			}
		}
		
		/// <summary>
		/// A layer's y position is BASE_HEIGHT plus HEIGHT_INC per unit of camera depth, keeping
		/// layer contents apart in world space.
		/// </summary>
		private const float BASE_HEIGHT	= 200.0f;
		private const float HEIGHT_INC 	= 10.0f;
		
		private InputManager mInputManager = new InputManager ();
		private List<GameObject> mLayersList = new List<GameObject> ();
		private int mCurrentDepth;
		private float mCurrentHeight = BASE_HEIGHT;
		/// <summary>
		/// Slices still transitioning per layer, keyed by the layer and a flag that is true when it
		/// is being removed; each list is sorted in the order its slices play.
		/// </summary>
		private Dictionary<KeyValuePair<GameObject, bool>, List <LayerSlice>> mTransitioningLayers = new Dictionary<KeyValuePair<GameObject, bool>, List<LayerSlice>> ();
		/// <summary>
		/// Layers whose removal was requested while their add transition was running; Update
		/// removes them once that transition ends.
		/// </summary>
		private List<IInputReceivable> mRemovalQueue = new List<IInputReceivable> ();
		
		private bool _mListenInputs = true;
		
		private static int _sEditorWidth;
		private static int _sEditorHeight;
		
		public event LayerHandler OnLayerAdd;
		
		/// <summary>
		/// Must run before Instance is used; the ortographic size is computed first because the
		/// normalized values are derived from it.
		/// </summary>
		public static void Initialize (int targetWidth, int targetHeight, float targetOrtographicSize)
		{
			GameObject obj = new GameObject ("LayerManager");
			GameObject.DontDestroyOnLoad (obj);
			LayerManager.Instance = obj.AddComponent<LayerManager> ();
			LayerManager.CalculateRequiredOrtographicSize (targetWidth, targetHeight, targetOrtographicSize);
			LayerManager.CalculateNormalizedValues ();
		}
		
		private static void CalculateRequiredOrtographicSize (int targetWidth, int targetHeight, float ortographicSize)
		{
			// Example: target 1280x720 on a 1024x768 screen gives heightRatio 1.067 and widthRatio
			// 0.8, so a size of 5 becomes 5 * 1.333 = 6.67 and the full target width stays
			// visible.
			float heightRatio = (float)ScreenHeight / (float)targetHeight;
			float widthRatio = (float)ScreenWidth / (float)targetWidth;
			
			RequiredOrtographicSize = ortographicSize;
			
			if (heightRatio > widthRatio) {
				RequiredOrtographicSize *= heightRatio / widthRatio;
			}
		}
		
		private static void CalculateNormalizedValues ()
		{
			float realAspectRatio = (float)LayerManager.ScreenWidth / (float)LayerManager.ScreenHeight;
			
			// Example: size 6.67 on 1024x768 gives 13.33 by 17.78 world units, so
			// ScreenWidthNormalizer is 17.78 / 1024, about 0.0174 world units per pixel.
			LayerManager.NormalizedScreenHeight = 2.0f * RequiredOrtographicSize;
			LayerManager.NormalizedScreenWidth = NormalizedScreenHeight * realAspectRatio;
			LayerManager.ScreenWidthNormalizer = NormalizedScreenWidth / ScreenWidth;
			LayerManager.ScreenHeightNormalizer = NormalizedScreenHeight / ScreenHeight;
		}
		
		public void RegisterInputReceivableOnTop (IInputReceivable receivable, bool inputShallNotPass, bool listenOnEffects = false)
		{
			this.mInputManager.RegisterInputReceivableOnTop (receivable, inputShallNotPass, listenOnEffects);
		}
		
		public void UnregisterInputReceivable (IInputReceivable receivable)
		{
			this.mInputManager.UnregisterInputReceivable (receivable);
		}
		
		public bool IsLayerAdded (GameObject layer)
		{
			return this.mLayersList.Contains (layer);
		}
		
		public GameObject GetCurrentTopLayer ()
		{
			int index = this.mLayersList.Count - 1;
			
			if (index >= 0) {
				return this.mLayersList [index];
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns 0 when no layers are added; otherwise the depth of the last camera in the
		/// sequence NewOrderBy yields for the depth key. Every layer needs a Camera.
		/// </summary>
		public float GetCurrentMaxDepth ()
		{
			float maxDepth = 0.0f;
			
			if (this.mLayersList.Count > 0) {
				var cameraOrderedList = this.mLayersList.Select (layer => {
					return layer.GetComponent<Camera> ();
				}).NewOrderBy (camera => {
					return camera.depth;
				});
				
				maxDepth = cameraOrderedList.Last ().depth;
			}
			
			return maxDepth;
		}
		
		public GameObject AddLayerOnTop (GameObject newLayerObj, bool inputShallNotPass, object dataPack = null, bool unstacking = false, bool listenOnEffects = false)
		{
			Camera camera = newLayerObj.GetComponent<Camera> ();
			camera.enabled = true;
			IInputReceivable receivable = newLayerObj.GetComponent<IInputReceivable> ();
			// Scaling by the viewport rect height keeps world units per pixel the same for cameras
			// drawing to part of the screen; clearing only depth keeps lower layers visible.
			camera.orthographicSize = RequiredOrtographicSize * camera.rect.height;
			camera.clearFlags = CameraClearFlags.Depth;
			
			// Example: layers at depths 1 and 2 put the new one at depth 3 and y = 200 + 10 * 3 =
			// 230.
			float depth = this.GetCurrentMaxDepth () + 1.0f;
			
			camera.depth = depth;
			newLayerObj.transform.position = new Vector3 (0.0f, LayerManager.BASE_HEIGHT + LayerManager.HEIGHT_INC * depth, 0.0f);
			
			// Anchors are committed before slices record their positions, so OnLayerPositionSet
			// captures the anchored resting positions that movement effects use.
			newLayerObj.GetComponentsInChildren<AnchoredPositioningBehaviour> (true).ForEach (anchor => {
				anchor.Commit ();
			});
			
			if (dataPack != null) {
				receivable.OnDataPackReceived (dataPack);
			}
			
			newLayerObj.BroadcastMessage ("OnLayerAdd", SendMessageOptions.DontRequireReceiver);
			
			// Each direct child is expected to carry a LayerSlice.
			GameObject[] children = newLayerObj.transform.GetChildren ().Select (transf => transf.gameObject).ToArray ();
			List<LayerSlice> slices = new List<LayerSlice> ();
			slices.AddRange (children.Select (sliceObj => sliceObj.GetComponent<LayerSlice> ()));
			
			slices.ForEach (sliceScript => {
				sliceScript.OnLayerPositionSet ();
			});
			
			this.mLayersList.Add (newLayerObj);
			
			this.mInputManager.RegisterInputReceivableOnTop (receivable, inputShallNotPass, listenOnEffects);
			
			this.OrganizeEffects (newLayerObj, false, unstacking);
			
			if (this.OnLayerAdd != null) {
				this.OnLayerAdd (newLayerObj);
			}
						
			return newLayerObj;
		}
		
		private bool IsLayerUnderAdding (GameObject layer)
		{
			return this.mTransitioningLayers.Keys.Any (key => key.Key == layer && !key.Value);
		}
		
		public void ClearAllLayers ()
		{
			// Layers are collected first because RemoveLayerInstantly removes from mLayersList,
			// which cannot change while being enumerated.
			var layersToRemove = new List<GameObject> ();
			
			foreach (GameObject layer in this.mLayersList) {
				var layerScript = layer.GetComponent<IInputReceivable> ();
				
				if (layerScript.ShouldRemoveOnClean) {
					layersToRemove.Add (layer);
				}
			}
			
			foreach (GameObject layer in layersToRemove) {
				this.RemoveLayerInstantly (layer, true);
			}
		}
		
		public void RemoveLayer (GameObject layer, bool unstackPrevious = false, bool removeAndDestroy = false)
		{
			int index = this.mLayersList.IndexOf (layer);
			this.RemoveLayer (index, removeAndDestroy);
		}
		
		private void RemoveLayer (int index, bool removeAndDestroy = false)
		{
			var layer = this.mLayersList [index];
			var receivable = layer.GetComponent<IInputReceivable> ();
			receivable.RemoveAndDestroy = removeAndDestroy;
			
			// A layer still entering is not removed now; its receivable keeps the destroy flag and
			// Update calls RemoveLayer again when the add transition ends.
			if (this.IsLayerUnderAdding (layer)) {
				this.mRemovalQueue.Add (receivable);
			} else {
				this.mLayersList.RemoveAt (index);
				this.mInputManager.UnregisterInputReceivable (receivable);
				
				if (removeAndDestroy) {
					this.mCurrentDepth -= 1;
					this.mCurrentHeight -= LayerManager.HEIGHT_INC;
				}
				
				// removeAndDestroy doubles as the unstacking flag, so where a slice has both
				// effects, destroyed layers leave with movement and kept layers with fade.
				this.OrganizeEffects (layer, true, removeAndDestroy);
			}
		}
		
		/// <summary>
		/// Skips any exit transition: hides the camera, drops the layer from the list, input and
		/// every transition entry, cancels a queued removal, and destroys it if asked.
		/// </summary>
		public void RemoveLayerInstantly (GameObject layer, bool removeAndDestroy = false)
		{
			IInputReceivable layerReceivable = layer.GetComponent<IInputReceivable> ();
			layerReceivable.GetComponent<Camera> ().enabled = false;
			
			this.mLayersList.Remove (layer);
			this.mInputManager.UnregisterInputReceivable (layerReceivable);
			
			List<KeyValuePair<GameObject, bool>> keysToRemove = new List<KeyValuePair<GameObject, bool>> ();
			
			foreach (KeyValuePair<GameObject, bool> pair in this.mTransitioningLayers.Keys) {
				if (pair.Key.Equals (layer)) {
					keysToRemove.Add (pair);
				}
			}
			
			foreach (KeyValuePair<GameObject, bool> pair in keysToRemove) {
				this.mTransitioningLayers.Remove (pair);
			}
			
			if (this.mRemovalQueue.Contains (layerReceivable)) {
				this.mRemovalQueue.Remove (layerReceivable);
			}
			
			if (removeAndDestroy) {
				this.mCurrentDepth -= 1;
				this.mCurrentHeight -= LayerManager.HEIGHT_INC;
				
				layerReceivable.OnBeforeLayerDestroyed ();
				GameObject.Destroy (layer);
			}
		}
		
		private void OrganizeEffects (GameObject layerObj, bool removing, bool unstacking)
		{
			var receivable = layerObj.GetComponent<IInputReceivable> ();
			receivable.OnLayerEffectStarted (removing);
					
			GameObject[] childrenArr = layerObj.transform.GetChildren ().Select (transf => transf.gameObject).ToArray ();
			var children = new List<LayerSlice> ();
			children.AddRange (childrenArr.Select (sliceObj => sliceObj.GetComponent<LayerSlice> ()));
			// Slices play in ascending InsertionOrder when adding and descending when removing, so
			// the exit mirrors the entry.
			children.Sort ((layer1, layer2) => {
				if (layer1.InsertionOrder < layer2.InsertionOrder) {
					return removing ? 1 : -1;
				} else if (layer1.InsertionOrder == layer2.InsertionOrder) {
					return 0;
				} else {
					return removing ? -1 : 1;
				}
			});
			
			children.ForEach (slice => {
				slice.Init (removing, unstacking);
			});
			
			// Dictionary.Add throws if the same layer already has a transition running in the same
			// direction.
			this.mTransitioningLayers.Add (new KeyValuePair<GameObject, bool> (layerObj, removing), children);
			
			this.EvaluateInputManagerBlockade ();
		}
		
		private void EvaluateInputManagerBlockade ()
		{
			// Input stays blocked while any transitioning layer is active; inactive layers are
			// ignored.
			bool shallPause = this.mTransitioningLayers.Keys.Where (layerAndFlag => layerAndFlag.Key.activeSelf).Count () > 0;
			this.mInputManager.IsInputBlocked = shallPause;
		}
		
		private void Update ()
		{
			if(ListenInputs)
				this.mInputManager.Update (Time.deltaTime);
			
			// Keys are copied because finished entries are removed, and RemoveLayer may add new
			// ones, during the loop.
			foreach (KeyValuePair<GameObject, bool> keyPair in this.mTransitioningLayers.Keys.ToArray ()) {
				List<LayerSlice> layersChildren = this.mTransitioningLayers [keyPair];
				GameObject layerObj = keyPair.Key;
				var receivable = layerObj.GetComponent<IInputReceivable> ();
				bool removing = keyPair.Value;
				// Only slices sharing the first remaining slice's InsertionOrder update this
				// frame. Example: orders 1, 1, 2 while adding update both order-1 slices until
				// they finish, then the order-2 one.
				int order = layersChildren [0].InsertionOrder;
				int i = 0;
				
				if (receivable.HasStarted) {
					for (; i < layersChildren.Count && layersChildren [i].InsertionOrder == order; i++) {
						var slice = layersChildren [i];
						
						if (slice.UpdateSlice (Time.deltaTime)) {
							layersChildren.RemoveAt (i);
						}
					}
				}
				
				if (layersChildren.Count == 0) {
					// A removed layer is either destroyed or has its slices reset to their
					// captured state; its camera is disabled either way.
					if (removing) {
						if (receivable.RemoveAndDestroy) {
							receivable.OnBeforeLayerDestroyed ();
							GameObject.Destroy (layerObj);
						} else {
							foreach (LayerSlice slice in receivable.GetComponentsInChildren<LayerSlice>()) {
								slice.Reset ();
							}
						}
						
						layerObj.GetComponent<Camera> ().enabled = false;
					}
					
					this.mTransitioningLayers.Remove (keyPair);
					
					this.EvaluateInputManagerBlockade ();
					
					// Runs a removal requested during the add transition, starting the exit right
					// after the entry finished.
					if (!removing && this.mRemovalQueue.Contains (receivable)) {
						this.RemoveLayer (layerObj, false, receivable.RemoveAndDestroy);
						this.mRemovalQueue.Remove (receivable);
					}
					
					receivable.OnLayerEffectFinished (removing);
				}
			}
		}
		
	}
}
