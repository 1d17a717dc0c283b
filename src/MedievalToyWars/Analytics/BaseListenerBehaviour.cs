/*
 * Base class for analytics listeners that react to clicks on map level shortcuts and to the game's
 * true-pause signal. Awake subscribes both abstract handlers on the scene's BaseMapView and on
 * Main, and OnDestroy removes them, so subclasses that override either method must call the base.
 */
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Views;
using UnityEngine;

namespace peldador.MedievalToyWars.Analytics
{
    public abstract class BaseListenerBehaviour : MonoBehaviour
    {
        private BaseMapView mMapView = null;

        protected abstract void OnLevelShortcutClick(BaseMapView mapView, LevelShortcut levelShortcut);

        protected abstract void OnTrulyPaused(bool paused);
        
        protected virtual void Awake()
        {
            // Expects a BaseMapView in the scene; if there is none, FindObjectOfType returns null
            // and the subscription below throws.
            mMapView = FindObjectOfType<BaseMapView>();

            mMapView.OnLevelShortcutClick += OnLevelShortcutClick;
            Main.OnTrullyPaused += OnTrulyPaused;
        }

        protected virtual void OnDestroy()
        {
            mMapView.OnLevelShortcutClick -= OnLevelShortcutClick;
            Main.OnTrullyPaused -= OnTrulyPaused;
        }
    }
}
