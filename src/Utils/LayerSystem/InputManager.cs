/*
 * Polls the mouse buttons each frame and turns them into Began, Moved and Ended touches. Each
 * touch, and the Escape key, is then sent down a list of IInputReceivable layers sorted by
 * priority, highest first. A layer that consumes an event, or is flagged to block input, keeps it
 * from the layers below. The owner must call Update every frame so the per-button phases and the
 * last-position record stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace peldador.Utils.LayerSystem
{
  public class InputManager
  {
    /// <summary>
    /// While true, only layers registered with listenOnEffects receive input.
    /// </summary>
    public bool IsInputBlocked;

    /// <summary>
    /// Last dispatched touch per finger, used to drop Moved events whose position has not changed.
    /// </summary>
    private Dictionary<int, GaiaTouch> mTouchesByFingerId = new Dictionary<int, GaiaTouch>();
    /// <summary>
    /// Kept sorted by priority from highest to lowest, so index 0 is the topmost layer.
    /// </summary>
    private List<ReceivablePriorityPair> mReceivablesList = new List<ReceivablePriorityPair>();

    public void RegisterInputReceivableOnTop(IInputReceivable receivable, bool inputShallNotPass, bool listenOnEffects = false)
    {
      // One above the current top priority, or 0 for the first layer; for example, a top priority
      // of 4 gives 5.
      int priority = mReceivablesList.Count > 0 ? mReceivablesList[0].Priority + 1 : 0;

      RegisterInputReceivable(receivable, inputShallNotPass, priority, listenOnEffects);
    }

    /// <summary>
    /// Every existing layer first drops its tracked finger, so a press that began below cannot
    /// finish on an older layer once a new one appears.
    /// </summary>
    public void RegisterInputReceivable(IInputReceivable receivable, bool inputShallNotPass, int priority, bool listenOnEffects)
    {
      //to prevent presses that had begun on other components, register persistence
      foreach (var iir in mReceivablesList.Select((ReceivablePriorityPair receivablePriorityPair) => receivablePriorityPair.Receivable))
      {
        iir.ResetFingerId();
      }

      // Inserts before the first pair whose priority is not greater, so a newcomer goes above any
      // existing equals. For example, priorities 5, 3, 1 plus a new 3 give 5, new 3, 3, 1.
      int indexToInsert = 0;
      foreach (ReceivablePriorityPair receivablePair in mReceivablesList)
      {
        if (priority >= receivablePair.Priority)
        {
          break;
        }
        indexToInsert++;
      }
      mReceivablesList.Insert(indexToInsert, new ReceivablePriorityPair(receivable, priority, inputShallNotPass, listenOnEffects));
    }

    /// <summary>
    /// The second delegate removes the pair whose receivable equals the argument and reports the
    /// match.
    /// </summary>
    public void UnregisterInputReceivable(IInputReceivable receivable)
    {
      mReceivablesList.RepeatUntil((ReceivablePriorityPair receivablePair) =>
      {
      }, (ReceivablePriorityPair receivablePair) =>
      {
        if (receivablePair.Receivable.Equals(receivable))
        {
          mReceivablesList.Remove(receivablePair);
          return true;
        }
        return false;
      });
    }

    /// <summary>
    /// Mouse buttons 0, 1 and 2 act as finger IDs. Each gets at most one phase per frame, with
    /// press taking precedence over held, and held over release.
    /// </summary>
    public void Update(float ellapsed)
    {
      #region processing

      List<GaiaTouch> touchEventsToFire = new List<GaiaTouch>();
      if (Input.GetMouseButtonDown(0))
      {
        ProcessTouchPhase(0, Input.mousePosition, TouchPhases.Began, touchEventsToFire);
      }
      else if (Input.GetMouseButton(0))
      {
        ProcessTouchPhase(0, Input.mousePosition, TouchPhases.Moved, touchEventsToFire);
      }
      else if (Input.GetMouseButtonUp(0))
      {
        ProcessTouchPhase(0, Input.mousePosition, TouchPhases.Ended, touchEventsToFire);
      }

      if (Input.GetMouseButtonDown(1))
      {
        ProcessTouchPhase(1, Input.mousePosition, TouchPhases.Began, touchEventsToFire);
      }
      else if (Input.GetMouseButton(1))
      {
        ProcessTouchPhase(1, Input.mousePosition, TouchPhases.Moved, touchEventsToFire);
      }
      else if (Input.GetMouseButtonUp(1))
      {
        ProcessTouchPhase(1, Input.mousePosition, TouchPhases.Ended, touchEventsToFire);
      }

      if (Input.GetMouseButtonDown(2))
      {
        ProcessTouchPhase(2, Input.mousePosition, TouchPhases.Began, touchEventsToFire);
      }
      else if (Input.GetMouseButton(2))
      {
        ProcessTouchPhase(2, Input.mousePosition, TouchPhases.Moved, touchEventsToFire);
      }
      else if (Input.GetMouseButtonUp(2))
      {
        ProcessTouchPhase(2, Input.mousePosition, TouchPhases.Ended, touchEventsToFire);
      }

      //get phase info
      touchEventsToFire.ForEach((GaiaTouch gaiaTouch) =>
      {
        Func<ReceivablePriorityPair, bool> testInputMethod =
          (ReceivablePriorityPair receivablePriorityPair) =>
          {
            return receivablePriorityPair.Receivable.OnTouch(gaiaTouch.TouchPos, gaiaTouch.TouchPhase, gaiaTouch.FingerID);
          };

        TestInputOnPairs(testInputMethod);
      });

      //keyboard state change
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Func<ReceivablePriorityPair, bool> testEscapeInputMethod =
          (ReceivablePriorityPair receivablePriorityPair) =>
          {
            return receivablePriorityPair.Receivable.OnEscapeKeyDown();
          };

            TestInputOnPairs(testEscapeInputMethod);
        }
    #endregion

   
    }

    /// <summary>
    /// Walks from the highest priority down. A layer with InputShallNotPass is the last one tested,
    /// whatever it returns; any other layer ends the walk only when it consumes the event. For
    /// example, if the top layer lets input pass and returns false and the next one blocks, the
    /// event reaches both and goes no further.
    /// </summary>
    private void TestInputOnPairs(Func<ReceivablePriorityPair, bool> testMethod)
    {
      for (int i = 0; i < mReceivablesList.Count; i++)
      {
        var receivablePriorityPair = mReceivablesList[i];
        if (receivablePriorityPair.InputShallNotPass)
        {
          TestInputOnPair(receivablePriorityPair, testMethod);

          //to highest receivable, top of the mReceivableList
          break;
        }
        else if (TestInputOnPair(receivablePriorityPair, testMethod))
        {
          break;
        }
      }
    }

    private bool TestInputOnPair(ReceivablePriorityPair receivablePriorityPair, Func<ReceivablePriorityPair, bool> testMethod)
    {
      // A skipped layer counts as not consuming, yet a blocking layer still ends the walk in
      // TestInputOnPairs.
      if (IsInputBlocked && !receivablePriorityPair.ListenOnEffects)
      {
        return false;
      }
      return testMethod(receivablePriorityPair);
    }

    private void ProcessTouchPhase(int fingerId, Vector3 mousePosition, TouchPhases newTouchPhase,
                                   List<GaiaTouch> listOfEventsToFire)
    {
      GaiaTouch touch = new GaiaTouch(newTouchPhase, fingerId, mousePosition);
      switch (newTouchPhase)
      {
        case TouchPhases.Began:
          {
            listOfEventsToFire.Add(touch);

            // Remembered so later Moved events can be compared against this position.
            mTouchesByFingerId[fingerId] = touch;
            break;
          }
        case TouchPhases.Moved:
          {
            // A Moved with unchanged x and y is dropped, while a Moved for a finger with no record
            // is always dispatched.
            bool shouldDispatchTouch = true;
            if (mTouchesByFingerId.ContainsKey(fingerId))
            {
              var lastPosition = mTouchesByFingerId[fingerId].TouchPos;
              shouldDispatchTouch = lastPosition.x != mousePosition.x || lastPosition.y != mousePosition.y;
            }
            if (shouldDispatchTouch)
            {
              listOfEventsToFire.Add(touch);

              mTouchesByFingerId[fingerId] = touch;
              break;
            }
            break;
          }
        case TouchPhases.Ended:
          {
            listOfEventsToFire.Add(touch);

            // Forgetting the finger means the next Moved for it is dispatched without comparison.
            mTouchesByFingerId.Remove(fingerId);
            break;
          }
      }
    }

    /// <summary>
    /// ProcessTouchPhase never produces None.
    /// </summary>
    public enum TouchPhases
    {
      None,
      Began,
      Moved,
      Ended
    }

    #region inner classes

    /// <summary>
    /// Snapshot of one dispatched event: its phase, finger and screen position, fixed at
    /// construction.
    /// </summary>
    private class GaiaTouch
    {
      private TouchPhases _mTouchPhase;
      private int _mFingerID;
      private Vector3 _mTouchPos;

      public GaiaTouch(TouchPhases touchPhase, int fingerID, Vector3 touchPos)
      {
        _mTouchPhase = touchPhase;
        _mFingerID = fingerID;
        _mTouchPos = touchPos;
      }

      public TouchPhases TouchPhase
      {
        get { return _mTouchPhase; }
      }

      public int FingerID
      {
        get { return _mFingerID; }
      }

      public Vector3 TouchPos
      {
        get { return _mTouchPos; }
      }
    }

    /// <summary>
    /// InputShallNotPass makes this the lowest layer to receive an event, and ListenOnEffects lets
    /// it receive events while IsInputBlocked is set.
    /// </summary>
    private class ReceivablePriorityPair
    {
      public IInputReceivable Receivable;
      public int Priority;
      public bool InputShallNotPass;
      private bool _mListenOnEffects;

      public ReceivablePriorityPair(IInputReceivable receivable, int priority, bool inputShallNotPass, bool listenOnEffects)
      {
        Receivable = receivable;
        Priority = priority;
        InputShallNotPass = inputShallNotPass;
        _mListenOnEffects = listenOnEffects;
      }

      public bool ListenOnEffects
      {
        get { return _mListenOnEffects; }
      }
    }

    #endregion
  }
}
