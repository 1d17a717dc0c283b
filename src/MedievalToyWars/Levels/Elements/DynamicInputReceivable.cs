using System;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Levels.Elements
{
    /// <summary>
    /// Layer built in code rather than from a prefab, whose touchable objects are added while it
    /// runs (the diamond boxes dropped in a level). It has its own Camera and one slice,
    /// UniqueLayer, that holds the added objects.
    /// </summary>
    public class DynamicInputReceivable : IInputReceivable
    {
        /// <summary>
        /// The layer's only slice; added objects become its children, so they are drawn and hit
        /// through this layer's camera and move with the slice.
        /// </summary>
        public LayerSlice UniqueLayer { get; private set; }

        public override void OnStart()
        {
        }

        /// <summary>
        /// Actions are kept by the object's name, so each added object needs a name of its own.
        /// The object needs a collider and an ITouchable to be hit.
        /// </summary>
        public void AddClickableObject(GameObject clickableObject, Action<GameObject> actionDown, Action<GameObject> actionUp)
        {
            clickableObject.transform.parent = UniqueLayer.transform;
            RegisterButtonAction(clickableObject.name, actionDown, actionUp);
        }

        /// <summary>
        /// Only the actions go; the object stays in the layer, so its input state can still be set
        /// by name. A press on it afterwards throws, so its collider should be disabled too.
        /// </summary>
        public void RemoveClickableObject(GameObject clickableObject)
        {
            UnregisterButtonAction(clickableObject.name);
        }

        /// <summary>
        /// Makes the layer object (named after this class when no name is given) with its Camera
        /// and slice; it is not added to LayerManager here.
        /// </summary>
        public static DynamicInputReceivable Create(string name)
        {
            var dynamicInputReceivable = new GameObject(name ?? typeof(DynamicInputReceivable).Name, typeof(Camera)).AddComponent<DynamicInputReceivable>();
            dynamicInputReceivable.UniqueLayer = new GameObject("UniqueLayer", typeof(LayerSlice)).GetComponent<LayerSlice>();
            dynamicInputReceivable.UniqueLayer.transform.parent = dynamicInputReceivable.transform;
            return dynamicInputReceivable;
        }
    }
}
