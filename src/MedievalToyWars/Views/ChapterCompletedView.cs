/*
 * Shows the end-of-campaign popup with particles, an outer aura and an optional button that opens
 * the platform's review flow. Every way out removes the layer. The close button and Escape log a
 * Closed analytics event. The review button instead logs Rate, records that review should never be
 * offered again, and closes without logging a second event. OnClose is raised once the removal
 * effect has finished.
 */
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.Utils.LayerSystem;
using peldador.Utils.Review;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
  [RestrictNumberOfUsedCollections(3)]
  public class ChapterCompletedView : IInputReceivable
  {
    [SerializeField]
    private OuterAura _outerAura;

    [SerializeField]
    private GameObject _closeButton;

    [SerializeField]
    private GameObject _reviewButton;

    [SerializeField]
    private ParticleSystem _particleSystem;

    public event ChapterCompletedViewHandler OnClose;

    //Monobehaviour---------------------------------
    private void Awake ()
    {
      RegisterButtonAction (_closeButton.name, (gameobject) => { }, (gameobject) =>
      {
        Close (true);
      });

      RegisterButtonAction (_reviewButton.name, (gameobject) => { }, (gameobject) =>
      {      
        ReviewManager.OpenIntent ();
        // Recorded before closing so the review button stays hidden on later showings.
        SaveManagerAdditions.SetShouldNeverOfferReview (true);
        BroadcastOpenedPopupEvent (OpenedEndgamePopUp.Options.Rate);
        // Passes false because the Rate event was already logged above.
        Close (false);
      });
			
      // Shown only when a review method exists, the platform supports review, and the player has
      // not already used the review button.
      _reviewButton.SetActive (ReviewManager.HasReviewMethod && ReviewManager.SupportsReview () && !SaveManagerAdditions.ShouldNeverOfferReview ());
    }

    public override void OnStart ()
    {
    }

    private void BroadcastOpenedPopupEvent (OpenedEndgamePopUp.Options option)
    {
      AnalyticsController.LogEventWithParameters (new OpenedEndgamePopUp (option));
    }

    private void Close (bool broadcastEvent)
    {
      if (broadcastEvent)
      {
        BroadcastOpenedPopupEvent (OpenedEndgamePopUp.Options.Closed);
      }
      LayerManager.Instance.RemoveLayer (gameObject, false, true);
    }

    public override void OnLayerEffectFinished (bool removing)
    {
      if (removing)
      {
        if (OnClose != null)
        {
          OnClose (this);
        }
      }
      else
      {
        // Particles and aura start only after the show animation has finished.
        _particleSystem.Play ();
        _outerAura.Show ();
      }
    }

    public override bool OnEscapeKeyDown ()
    {
      Close (true);
      return true;
    }

    public delegate void ChapterCompletedViewHandler(ChapterCompletedView chapterCompletedView);
  }
}
