/*
 * Turns screen touches routed from InputManager into per-button and per-scroll-area events for one
 * layer that carries a Camera. OnTouch admits one finger at a time and passes its phases to
 * OnTouchBegan, OnTouchMoved and OnTouchEnded. Each of these raycasts from this object's Camera to
 * find the touched ITouchable and ScrollingArea. The pressed button, the button the finger slid
 * off and the grabbed scroll area are kept in fields across those calls, so for a given finger the
 * phases must arrive in Began, Moved, Ended order. Button callbacks are registered by GameObject
 * name and fire on Began, and on an Ended over the same button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
  public abstract class IInputReceivable : MonoBehaviour
  {
    /// <summary>
    /// Marks that no finger is tracked; InputManager sends finger IDs 0 to 2, so -1 cannot clash
    /// with a real one.
    /// </summary>
    private const int NO_FINGER_ID = -1;

    private bool _removeAndDestroy;

    /// <summary>
    /// Button that got OnTouchBegan and has not been released yet; an Ended action fires only for
    /// this button.
    /// </summary>
    private ITouchable mCurrentlyPressedBtn;

    /// <summary>
    /// Button the finger slid off during a drag, kept so that sliding back onto it presses it
    /// again.
    /// </summary>
    private ITouchable mPreviouslyPressedBtn;

    private ScrollingArea mCurrentlyPressedScrollingArea;

    /// <summary>
    /// Callbacks keyed first by button GameObject name, then by phase; only the Began and Ended
    /// entries are written and read.
    /// </summary>
    private Dictionary<string, Dictionary<InputManager.TouchPhases, Action<GameObject>>> mButtonActions =
      new Dictionary<string, Dictionary<InputManager.TouchPhases, Action<GameObject>>>();

    /// <summary>
    /// Finger that owns the current gesture; touches from any other finger are ignored until it
    /// ends or is reset.
    /// </summary>
    protected int mCurrentFingerId = NO_FINGER_ID;

    private bool _mHasStarted = false;

    public virtual bool ShouldRemoveOnClean
    {
      get { return true; }
    }

    public bool RemoveAndDestroy
    {
      get { return this._removeAndDestroy; }
      set { this._removeAndDestroy = value; }
    }

    protected bool HasFingerPressed
    {
      get { return mCurrentFingerId != NO_FINGER_ID; }
    }

    public bool HasStarted
    {
      get { return _mHasStarted; }
    }

    protected void RemoveFingerId()
    {
      mCurrentFingerId = NO_FINGER_ID;
    }

    /// <summary>
    /// Returns true when the touch was consumed, which InputManager uses to stop offering it to
    /// lower-priority receivables. A Began is taken only when no finger is held, so a second finger
    /// is ignored; Moved and Ended must come from the held finger. The finger is cleared before
    /// OnTouchEnded, so this receivable accepts a new Began once the end is handled.
    /// </summary>
    public virtual bool OnTouch(Vector3 screenPosition, InputManager.TouchPhases touchPhase, int fingerId)
    {
      switch (touchPhase)
      {
        case InputManager.TouchPhases.Began:
          if (!HasFingerPressed)
          {
            mCurrentFingerId = fingerId;
            return OnTouchBegan(screenPosition);
          }
          break;
        case InputManager.TouchPhases.Moved:
          if (fingerId == mCurrentFingerId)
          {
            return OnTouchMoved(screenPosition);
          }
          break;
        case InputManager.TouchPhases.Ended:
          if (fingerId == mCurrentFingerId)
          {
            RemoveFingerId();
            return OnTouchEnded(screenPosition);
          }
          break;
      }
      return false;
    }

    /// <summary>
    /// InputManager calls this on every registered receivable when another one is registered, so a
    /// gesture begun here cannot go on. The pressed button is released visually but stays in
    /// mCurrentlyPressedBtn.
    /// </summary>
    public virtual void ResetFingerId()
    {
      RemoveFingerId();
      if (mCurrentlyPressedBtn != null)
      {
        mCurrentlyPressedBtn.OnTouchEnded();
      }
    }

    /// <summary>
    /// Casts one ray through the screen point from the Camera on this GameObject and collects every
    /// collider it hits. The button and the scroll area are the first hits that carry ITouchable
    /// and ScrollingArea, in the order RaycastAll returns them, which Unity does not sort by
    /// distance; each is null when nothing matching is hit.
    /// </summary>
    private void RaycastAndGetData(Vector3 position,
                                   out RaycastHit[] hitInfo,
                                   out GameObject buttonObj,
                                   out ITouchable buttonScript,
                                   out GameObject scrollObj,
                                   out ScrollingArea scrollScript)
    {
      hitInfo = UnityEngine.Physics.RaycastAll(GetComponent<Camera>().ScreenPointToRay(position));
      buttonObj = hitInfo.Select((RaycastHit info) => info.collider.gameObject).FirstOrDefault((GameObject gameObj) => gameObj.GetComponent<ITouchable>() != null);

      buttonScript = buttonObj == null ? null : buttonObj.GetComponent<ITouchable>();

      scrollObj = hitInfo.Select((RaycastHit info) => info.collider.gameObject).FirstOrDefault((GameObject gameObj) => gameObj.GetComponent<ScrollingArea>() != null);

      scrollScript = scrollObj == null ? null : scrollObj.GetComponent<ScrollingArea>();
    }

    /// <summary>
    /// Presses the hit button (visual feedback, then its registered Began action) and hands the
    /// start to the hit scroll area. Returns true only when a button was hit, so a touch on a bare
    /// scroll area still lets lower receivables see the Began.
    /// </summary>
    private bool OnTouchBegan(Vector3 screenPosition)
    {
      bool retVal = false;

      GameObject scrollObj;

      GameObject buttonObj;
      ITouchable buttonScript;
      ScrollingArea scrollScript;

      RaycastHit[] hitInfos;
      RaycastAndGetData(screenPosition, out hitInfos, out buttonObj, out buttonScript, out scrollObj, out scrollScript);

      if (hitInfos.Length > 0)
      {
        if (buttonScript != null)
        {
          buttonScript.OnTouchBegan();
          // Looked up by name, so the button must have been registered through
          // RegisterButtonAction under its GameObject name before it is pressed.
          this.mButtonActions[buttonObj.name][InputManager.TouchPhases.Began].Invoke(buttonObj);
          retVal = true;

          mCurrentlyPressedBtn = buttonScript;
        }
        if (scrollScript != null)
        {
          // World-space point where the ray hit the scroll object; it is passed on together with
          // whether a button is pressed under the finger.
          var scrollObjectHitInfo = hitInfos.Where((info) => info.collider.gameObject == scrollObj).First();
          
          scrollScript.OnTouchBegan(screenPosition, scrollObjectHitInfo.point,
                                    mCurrentlyPressedBtn != null);
          mCurrentlyPressedScrollingArea = scrollScript;
        }
      }

      return retVal;
    }

    /// <summary>
    /// Raycasts again on each move. Leaving the pressed button releases it and parks it in
    /// mPreviouslyPressedBtn, and coming back presses it again. For example, press A, then drag off
    /// (A is released and previous is A), then drag back (A is pressed again and previous is
    /// cleared).
    /// </summary>
    private bool OnTouchMoved(Vector3 screenPosition)
    {
      GameObject buttonObj;
      ITouchable buttonScript;
      GameObject scrollObj;
      ScrollingArea scrollScript;
      RaycastHit[] hitInfo;
      RaycastAndGetData(screenPosition, out hitInfo, out buttonObj, out buttonScript, out scrollObj, out scrollScript);

      if (mCurrentlyPressedBtn != null && mCurrentlyPressedBtn != buttonScript)
      {
        mCurrentlyPressedBtn.OnTouchEnded();
        mPreviouslyPressedBtn = mCurrentlyPressedBtn;
        mCurrentlyPressedBtn = null;
      }
      else if (mPreviouslyPressedBtn != null && mPreviouslyPressedBtn == buttonScript)
      {
        mPreviouslyPressedBtn.OnTouchBegan();
        mCurrentlyPressedBtn = mPreviouslyPressedBtn;
        mPreviouslyPressedBtn = null;
      }
      // A true result means the scroll area has taken over the drag, so any button is released and
      // forgotten, and no Ended action will fire for it.
      if (mCurrentlyPressedScrollingArea != null && mCurrentlyPressedScrollingArea.OnTouchMoved(screenPosition))
      {
        if (mCurrentlyPressedBtn != null)
        {
          mCurrentlyPressedBtn.OnTouchEnded();
        }
        else if (mPreviouslyPressedBtn != null)
        {
          mPreviouslyPressedBtn.OnTouchEnded();
        }
        mCurrentlyPressedBtn = mPreviouslyPressedBtn = null;
      }
      // Keeps claiming the move while any button or scroll area is involved in the gesture.
      return mCurrentlyPressedBtn != null || mPreviouslyPressedBtn != null || mCurrentlyPressedScrollingArea != null;
    }

    /// <summary>
    /// Fires the Ended action only when the finger lifts over the same button it is pressing;
    /// lifting anywhere else only releases that button visually.
    /// </summary>
    private bool OnTouchEnded(Vector3 screenPosition)
    {
      GameObject buttonObj;
      ITouchable buttonScript;
      GameObject scrollObj;
      ScrollingArea scrollScript;
      RaycastHit[] hitInfo;
      RaycastAndGetData(screenPosition, out hitInfo, out buttonObj, out buttonScript, out scrollObj, out scrollScript);

      if (hitInfo.Length > 0)
      {
        if (buttonScript != null && buttonScript == mCurrentlyPressedBtn)
        {
          buttonScript.OnTouchEnded();

          mButtonActions[buttonObj.name][InputManager.TouchPhases.Ended].Invoke(buttonObj);
        }
        else if (mCurrentlyPressedBtn != null)
        {
          mCurrentlyPressedBtn.OnTouchEnded();
        }
      }
      else if (mCurrentlyPressedBtn != null)
      {
        mCurrentlyPressedBtn.OnTouchEnded();
      }
      // A grabbed scroll area is told of the end, and the touch then counts as consumed.
      if (mCurrentlyPressedScrollingArea != null)
      {
        mCurrentlyPressedScrollingArea.OnTouchEnded(screenPosition);
        mCurrentlyPressedScrollingArea = null;

        return true;
      }

      // The touch counts as consumed when a button was pressed, or slid off, during this gesture.
      bool retVal = mCurrentlyPressedBtn != null || mPreviouslyPressedBtn != null;

      mCurrentlyPressedBtn = null;
      mPreviouslyPressedBtn = null;

      return retVal;
    }

    /// <summary>
    /// Reports the enabled flag of the first Collider on the named child, or false when it has no
    /// Collider.
    /// </summary>
    public bool GetInputStateOnComponent(string buttonName)
    {
      var button = this.gameObject.transform.FindChild(buttonName, true);
      var collider = button.GetComponents<Collider>();
      foreach (var c in collider)
      {
        return c.enabled;
      }

      return false;
    }

    /// <summary>
    /// Turns touch on or off for a child by toggling all its colliders, since the raycasts above do
    /// not hit disabled colliders.
    /// </summary>
    public void SetInputStateOnComponent(string buttonName, bool shouldEnable)
    {
      var button = this.gameObject.transform.FindChild(buttonName, true);
      var collider = button.GetComponents<Collider>();
      foreach (var c in collider)
      {
        c.enabled = shouldEnable;
      }
    }

    /// <summary>
    /// Registering the same name again replaces both of its actions.
    /// </summary>
    public void RegisterButtonAction(string buttonName, Action<GameObject> actionDown, Action<GameObject> actionUp)
    {
      RegisterPhasedButtonAction(buttonName, actionDown, InputManager.TouchPhases.Began);
      RegisterPhasedButtonAction(buttonName, actionUp, InputManager.TouchPhases.Ended);
    }

    public void UnregisterButtonAction(string buttonName)
    {
      UnregisterPhasedButtonAction(buttonName, InputManager.TouchPhases.Began);
      UnregisterPhasedButtonAction(buttonName, InputManager.TouchPhases.Ended);
    }


    private void RegisterPhasedButtonAction(string buttonName, Action<GameObject> action, InputManager.TouchPhases touchPhase)
    {
      if(!mButtonActions.ContainsKey(buttonName))
      {
        mButtonActions[buttonName] = new Dictionary<InputManager.TouchPhases, Action<GameObject>>();
      }
      mButtonActions[buttonName][touchPhase] = action;
    }

    /// <summary>
    /// Expects buttonName to have been registered; otherwise the outer dictionary lookup throws
    /// KeyNotFoundException.
    /// </summary>
    private void UnregisterPhasedButtonAction(string buttonName, InputManager.TouchPhases touchPhase)
    {
      mButtonActions[buttonName].Remove(touchPhase);
    }
    
    /// <summary>
    /// Lifecycle hooks with empty defaults for subclasses; nothing in this class calls them.
    /// </summary>
    public virtual void OnLayerEffectFinished(bool removing)
    {
    }

    public virtual void OnLayerEffectStarted(bool removing)
    {
    }

    public virtual void OnDataPackReceived(object dataPack)
    {
    }

    public virtual void OnBeforeLayerDestroyed()
    {
    }

    /// <summary>
    /// By default this claims the Escape key, so InputManager stops offering it to lower
    /// receivables.
    /// </summary>
    public virtual bool OnEscapeKeyDown()
    {
      return true;
    }

    #region wrappers

    /// <summary>
    /// Unity calls Start once; HasStarted is set before OnStart, so subclass code already sees
    /// true.
    /// </summary>
    void Start()
    {
      _mHasStarted = true;
      OnStart();
    }

    #endregion

    #region to override

    public abstract void OnStart();

    #endregion
  }
}
