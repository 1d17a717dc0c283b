/*
 * A gameplay HUD layer for a ballistic level that shows the queue of shots, slides a selector onto
 * the current one, and runs the consumable buttons, including buying them and reporting their use
 * to analytics. Awake wires the fixed buttons and counts shielded characters. OnDataPackReceived
 * must then run, because it supplies the level controller that almost every other method reads,
 * subscribes to shot and end-of-game events and builds the row of demo bombs. When the layer's
 * entry effect ends the selector animates in, selects the front bomb and raises
 * OnAmmunitionSelected; each cannon shot then removes the front bomb and shifts the rest left.
 * Used consumables are reported once at game end, or as a retry when the HUD is destroyed first.
 */
using System.Linq;
using peldador.MedievalToyWars.Analytics;
using peldador.MedievalToyWars.Analytics.Events;
using peldador.MedievalToyWars.Effects;
using peldador.MedievalToyWars.Finance.Shopping;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Levels;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.NewToyWars;
using peldador.NewToyWars.Finance.Shopping;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Loading;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.LayerSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.MedievalToyWars.Views {
    public class HudGameplayView : IInputReceivable {                
		#region Singletons

		#endregion		

		#region Constants
		/// <summary>
		/// World x offset given to the consumables and diamonds anchor in Awake; only the x of the
		/// offset is replaced and its y is kept.
		/// </summary>
		private const float X_ANCHOR_CONSUMABLES_AND_DIAMONDS = -1.6f;
		#endregion
		
		#region Delegates
		#endregion

		#region Events
		/// <summary>
		/// Raised from the end of the selector's scale pulse, so it fires once each time a bomb is
		/// selected, not when the selector first appears.
		/// </summary>
		public delegate void HudGameplayViewHandler(HudGameplayView hudGameplayView);
		public event HudGameplayViewHandler OnAmmunitionSelected;
		#endregion
		
		#region Fields
		private BallisticLevelController mBallisticLevelController																																  ;
		/// <summary>
		/// Demo bombs in queue order; index 0 is always the shot about to be fired, and removal
		/// only ever happens at the front.
		/// </summary>
		private List<DemoAmmunition>	 mDemoAmmunitions																																= new List<DemoAmmunition>();
		private GameobjectPositionAnimation mBombSelectorExitAnimation																																	;
		private GameobjectPositionAnimation mBombSelectorShowingAnimation																																;
		private Tk2dSpriteScaleAnimation mDemoAmmunitionSpriteScaleAnimation																															;
		private Tk2dSpriteScaleAnimation mBombSelectorSpriteScaleAnimation																																;
		private GameobjectPositionIncrementAnimation mBombsMovementAnimation																															;		
		/// <summary>
		/// Maps the sprite being faded out to its bomb, because the fade-end callback only receives
		/// the sprites and needs the bomb to call Remove on it.
		/// </summary>
		private Dictionary<tk2dBaseSprite, DemoAmmunition> mFadingOutBombs																															= new Dictionary<tk2dBaseSprite, DemoAmmunition>();
		private Tk2dSlicedSpriteDimensionAnimation mBombsBackgroundDimensionAnimation																													;
		/// <summary>
		/// Becomes true only when the selector's entry animation ends; until then SelectBomb does
		/// nothing.
		/// </summary>
		private bool mBombSelectorShowed																																													 ;
		/// <summary>
		/// Consumables already used in this HUD's lifetime; both use paths refuse a type found
		/// here, so each type is used at most once.
		/// </summary>
		private HashSet<Consumables> mUsedConsumables																																	= new HashSet<Consumables>();
		/// <summary>
		/// Only the consumables used with registerInAnalytics set; these alone produce
		/// UsedConsumable events.
		/// </summary>
		private HashSet<Consumables> mUsedConsumablesToReportInAnalytics																												= new HashSet<Consumables>();
		/// <summary>
		/// Set after any report so OnDestroy does not add a GameRetry report on top of an
		/// end-of-game one.
		/// </summary>
		private bool mReportedUsedConsumablesEvent																																										 ;
		/// <summary>
		/// Number of living characters that carry a Shielded component; the Shield button stays
		/// usable only while it is above zero.
		/// </summary>
		private int mNumberOfShieldedCharacters																																											 ;
		/// <summary>
		/// Local position, in the bombs background's space, of the first slot; it anchors the
		/// selector and is the target every shift moves the new front bomb to.
		/// </summary>
		private Vector2 mFirstBombPosition																																												 ;
        #endregion
		
		#region Properties
        public CurrencyCounter DiamondsCurrencyCounter { get { return _diamondsCurrencyCounter; } }
		#endregion
		
		#region Serializable fields
		#pragma warning disable 649
		[SerializeField] private GameObject _pauseButton;
		[SerializeField] private GameObject _restartButton;
		[SerializeField] private GameObject _killAllEnemiesButton;
		[SerializeField] private GameObject _killAllAlliesButton;
		[SerializeField] private GameObject _showInterstitialButton;
		[SerializeField] private GameObject _killGnomesButton;
		[SerializeField] private tk2dSlicedSprite _bombsBackground;
		[SerializeField] private GameObject _leftShootsContainerChain;
		[SerializeField] private GameObject _rightShootsContainerChain;
		[SerializeField] private tk2dBaseSprite _bombSelector;
		[SerializeField] private GameObject _extraBackground;
		[SerializeField] private GameObject _buyDiamondsButton;
		[SerializeField] private GameObject _notificationIcon;
		[SerializeField] private AnchoredPositioningBehaviour _consumablesAndDiamondsAnchor;
        [SerializeField] private GameObject _leftConsumablesContainerChain;
        [SerializeField] private GameObject _rightConsumablesContainerChain;
		[SerializeField] private ConsumablesBar _consumablesBar;
		[SerializeField] private CurrencyCounter _diamondsCurrencyCounter;
        #pragma warning restore 649
		#endregion
		
		#region Methods
		/// <summary>
		/// Each button gets two handlers; the first is always empty and the second does the action.
		/// </summary>
		private void Awake() {
			RegisterButtonAction(_pauseButton.name, 
								 (gameobject)     => {},
						         (gameobject)     => {
									   ShowPause();
						         });
			RegisterButtonAction(_restartButton.name, 
								 (gameobject)     => {},
						         (gameobject)     => {
									    // Counts a retry before reloading the current scene; this
									    // reads the level controller, so it needs
									    // OnDataPackReceived to have run.
									    RetryCounters.CountOnLevelRetry(mBallisticLevelController.LevelIdentification);
									    LoadingManager.LoadAnotherScene(Application.loadedLevelName);
						         });									 
			_buyDiamondsButton.SetActive(false);
			
			RegisterButtonAction(_killAllEnemiesButton.name, 
								 (gameobject)     => {},
						         (gameobject)     => {
									   Cheats.KillAllEnemies();
						         });			
			RegisterButtonAction(_killAllAlliesButton.name, 
								 (gameobject)     => {},
						         (gameobject)     => {
									   Cheats.KillAllAllies();
						         });
			RegisterButtonAction(_showInterstitialButton.name, 
								 (gameobject)     => {},
						         (gameobject)     => {
									   AdsManager.TryShowInterstitial(InterstitialScenario.Test, null);
						         });
			RegisterButtonAction(_killGnomesButton.name, 
								 (gameobject)     => {},
						         (gameobject)     => {
									   Cheats.KillAllGnomes();
						         });						 
			// The cheat and test buttons keep their handlers but are hidden here.
			_killAllAlliesButton.SetActive(false);								 
			_killAllEnemiesButton.SetActive(false);
			_showInterstitialButton.SetActive(false);
			_killGnomesButton.SetActive(false);
			
			_bombSelector.gameObject.SetActive(false);						 
			_notificationIcon.gameObject.SetActive(false);						 
			mBombSelectorShowed = false;
			mReportedUsedConsumablesEvent = false;									 
			
			_consumablesAndDiamondsAnchor.Offset = new Vector2(X_ANCHOR_CONSUMABLES_AND_DIAMONDS, _consumablesAndDiamondsAnchor.Offset.y);
			// Shielded characters are counted once, here; only those that exist at Awake are
			// counted and watched for death.
			var characters = FindObjectsOfType<Character>();
			foreach (var character in characters) {
				var shielded = character.GetComponent<Shielded>();
				if (shielded != null) {
					mNumberOfShieldedCharacters++;
					character.OnDie += ShieldedCharacterOnDie;
				}
			}
			
			SetupScaleAnimations();
		}
		
		private void ShowPause() {
			var pauseView = ViewLoader.Instance.LoadView(ViewsNames.PauseView);
			LayerManager.Instance.AddLayerOnTop(pauseView, true, mBallisticLevelController, false, false);
		}
		
		/// <summary>
		/// EvaluateShieldUsability reads the level controller, so the data pack must already have
		/// been received. Each consumable icon is routed to the single-argument buying overload,
		/// which reads the icon's ConsumableType when clicked.
		/// </summary>
		public override void OnStart() {
            EvaluateShieldUsability();
			foreach (var consumableButton in _consumablesBar.ConsumablesIcons) {
				RegisterButtonAction(consumableButton.name, 
									 (gameobject)     => {},
							         (gameobject)     => {
										   var consumableIcon = gameobject.GetComponent<ConsumableIcon>();
										   TryToUseConsumableBuying(consumableIcon.ConsumableType);
							         });								 
			}
		}
		
		/// <summary>
		/// Unsubscribes first so the same character's death is counted once, then re-checks whether
		/// Shield can still be used.
		/// </summary>
		private void ShieldedCharacterOnDie(Character characterIdentifier) {
			characterIdentifier.OnDie -= ShieldedCharacterOnDie;
			mNumberOfShieldedCharacters--;
			EvaluateShieldUsability();
		}
		
		/// <summary>
		/// Once the level has ended the Shield button is left in whatever state it was in.
		/// </summary>
		private void EvaluateShieldUsability() {
			if (mBallisticLevelController.State != LevelControllerState.Ended) {
				_consumablesBar.GetConsumableButton(Consumables.Shield).CanUse = mNumberOfShieldedCharacters > 0;			
			}
		}
		
		/// <summary>
		/// Marks the consumable used without charging for it; callers pay first, either by
		/// ShoppingManager.Use or by a successful diamond purchase.
		/// </summary>
		private void InternalUseConsumable(ConsumableIcon consumableIcon
										  ,bool registerInAnalytics) {									  
			var consumableType = consumableIcon.ConsumableType;
			consumableIcon.Use();
			mUsedConsumables.Add(consumableType);
			if (registerInAnalytics) {
				mUsedConsumablesToReportInAnalytics.Add(consumableType);
			}									  
		}								  	
		
		/// <summary>
		/// Spends an owned unit through ShoppingManager.Use and marks the consumable used,
		/// returning true; if the type was already used or its icon cannot be used it changes
		/// nothing and returns false, with no fail sound.
		/// </summary>
		public bool UseConsumable(Consumables consumableType
								  ,bool registerInAnalytics) {
			var consumableIcon = _consumablesBar.GetConsumableButton(consumableType);
			if (!mUsedConsumables.Contains(consumableType) && consumableIcon.CanUse) {
				var shoppingAlias = consumableIcon.ConsumableType.ToShopPackageAlias().ToString();
				ShoppingManager.Use(shoppingAlias);											
				
				InternalUseConsumable(consumableIcon, 
									  registerInAnalytics);							
				return true;
			}						
			return false;
		}
		
		/// <summary>
		/// Shared buying path: a blocked consumable only plays the fail sound, otherwise the
		/// purchase is handed to TryBuyItWithDiamonds, whose success callback marks the consumable
		/// used and then calls onBuy. Note that offerVideo is passed before offerStore in that
		/// call.
		/// </summary>
		private void TryToUseConsumableBuying(Consumables consumableType
											 ,bool registerInAnalytics
											 ,bool offerStore
											 ,bool offerVideo
											 ,Action onBuy = null
											 ,Action onFail = null) {
			var consumableIcon = _consumablesBar.GetConsumableButton(consumableType);
			if (!mUsedConsumables.Contains(consumableType) && consumableIcon.CanUse) {
				var shoppingAlias = consumableIcon.ConsumableType.ToShopPackageAlias().ToString();
				ShoppingManagerExtensions.TryBuyItWithDiamonds(this
													 ,shoppingAlias
													 ,offerVideo
													 ,offerStore
													 ,()=> 
													  {		
														 InternalUseConsumable(consumableIcon, 
									  										   registerInAnalytics);															  
														 if (onBuy != null) {
																onBuy();
														 }															 										   
													  },
													  ()=>
													  {
														  if (onFail != null) {
															  onFail();
														  }
													  });
			} else {
				SoundController.PlayClickFailSound();
			}
		}
		
		private void TryToUseConsumableBuying(Consumables consumableType) {
			// Video is offered only when video and internet are available and
			// HasAllConsumablesUnlocked returns true; the store is offered exactly when video is
			// not, and a failed purchase always shows the default message.
			var consumableIsLocked = ConsumableAdvertisingManager.HasAllConsumablesUnlocked(); 									  
			var offerVideo = AdsManager.IsVideoAndInternetAvailable() && consumableIsLocked;										  
			TryToUseConsumableBuying(consumableType
									 ,true
								     ,!offerVideo
								     ,offerVideo
								     ,(Action)null
									 ,()=> {
										  	ShoppingManagerExtensions.ShowDefaultCantBuyMessage();
									 });
		}
		
		/// <summary>
		/// Public entry that always offers both store and video; the fail message is shown only
		/// when showFailMessage is true.
		/// </summary>
		public void TryToUseConsumableBuying(Consumables consumableType
											 ,bool registerInAnalytics
											 ,bool showFailMessage
											 ,Action onBuy = null) {											 
			TryToUseConsumableBuying(consumableType
									 ,registerInAnalytics
								     ,true
								     ,true
									 ,onBuy
								     ,()=>
									  {
										  	if (showFailMessage) {
												ShoppingManagerExtensions.ShowDefaultCantBuyMessage();
											}
									  });
		}			
		
		/// <summary>
		/// The cast throws if the pack is not a HudGameplayDatapack. Both subscriptions made here
		/// are removed in OnDestroy.
		/// </summary>
		public override void OnDataPackReceived(object dataPack) {		
			var datapack					= (HudGameplayDatapack)dataPack;
			mBallisticLevelController		= datapack.BallisticLevelController;
			mBallisticLevelController.CannonShot += CannonShot;
			mBallisticLevelController.OnEndGame += OnEndGame;
			var ammunitionsQueue 			= mBallisticLevelController.LevelData.AmmunitionsQueue;
			CreateDemoBombsContainer(ammunitionsQueue);
			RefreshConsumables();
		}				
		
		/// <summary>
		/// Escape always opens the pause view and reports the key as handled.
		/// </summary>
		public override bool OnEscapeKeyDown() {
			ShowPause();
			return true;
		}
		
		/// <summary>
		/// The selector's entry starts only after the layer has finished appearing, never when it
		/// finishes being removed.
		/// </summary>
		public override void OnLayerEffectFinished(bool removing) {
			if (!removing) {
				ShowBombSelector();
			}
		}
		
		public override void OnLayerEffectStarted (bool removing)
		{
			// When the layer starts to go away, all HUD animations are stopped so none keeps
			// running on objects being removed.
			if (removing) {
				StopRunningAnimations();
			}
		}
		
		/// <summary>
		/// Copies the selector and the front bomb under another parent at the local positions they
		/// have relative to this HUD, so a parent placed like the HUD shows them in the same spot.
		/// First throws if no bombs are left.
		/// </summary>
		public void CloneAmmunitionAndSelector(out GameObject selector
											  ,out DemoAmmunition ammunition
											  ,Transform parent) {
			var bomb 		= mDemoAmmunitions.First();
			selector 	= Instantiate(_bombSelector.gameObject) as GameObject;
			ammunition  = Instantiate(bomb) as DemoAmmunition;
			var selectorLocalPosition 			= transform.InverseTransformPoint(_bombSelector.transform.position);
			var ammunitionLocalPosition 		= transform.InverseTransformPoint(bomb.transform.position);
			selector.transform.parent 			= parent;
			ammunition.transform.parent 		= parent;
			selector.transform.localPosition 	= selectorLocalPosition;
			ammunition.transform.localPosition 	= ammunitionLocalPosition;
			
		}
		
		/// <summary>
		/// Same idea as CloneAmmunitionAndSelector: the copy keeps the bar's position relative to
		/// this HUD under the new parent.
		/// </summary>
		public ConsumablesBar CloneConsumablesBar(Transform parent) {				
			var clone 					= Instantiate(_consumablesBar.gameObject);
			var localPosition 			= transform.InverseTransformPoint(_consumablesBar.transform.position);
			clone.transform.parent 		= parent;
			clone.transform.localPosition = localPosition;
			return clone.GetComponent<ConsumablesBar>();
		}
		
		/// <summary>
		/// The right chain mirrors the left one across the bar: for a bar 4 wide and a left chain
		/// at x 0.3, the right chain goes to x 3.7.
		/// </summary>
		public void RefreshConsumables() {
			_consumablesBar.Refresh();
			var consumablesSize 						= _consumablesBar.Size;
			_rightConsumablesContainerChain.transform.localPosition 	= new Vector3(consumablesSize.x - _leftConsumablesContainerChain.transform.localPosition.x
																								     ,_rightConsumablesContainerChain.transform.localPosition.y
																								     ,_rightConsumablesContainerChain.transform.localPosition.z); 
		}
		
		/// <summary>
		/// Both pulses share one time and scale table; the selector's starts from its current
		/// sprite scale and the bomb's from a scale of one.
		/// </summary>
		private void SetupScaleAnimations() {
			//Selected bomb animations
            mBombSelectorSpriteScaleAnimation 				= new Tk2dSpriteScaleAnimation(GameConstants.TIME_AND_SCALE_FOR_SELECTED_BOMB_ANIMATION.GetTimes()
																						    ,GameConstants.TIME_AND_SCALE_FOR_SELECTED_BOMB_ANIMATION.GetScales()
																							,_bombSelector.scale
                                            												,false);
			mBombSelectorSpriteScaleAnimation.AnimationEnded 	+= BombSelectorSpriteScaleAnimationEnded;
			mDemoAmmunitionSpriteScaleAnimation 		= new Tk2dSpriteScaleAnimation(GameConstants.TIME_AND_SCALE_FOR_SELECTED_BOMB_ANIMATION.GetTimes()
																					   ,GameConstants.TIME_AND_SCALE_FOR_SELECTED_BOMB_ANIMATION.GetScales()
																					   ,Vector3.one
                                        												   ,false);
		}
        
		private void BombSelectorSpriteScaleAnimationEnded (object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			if (OnAmmunitionSelected != null) {
				OnAmmunitionSelected(this);
			}
		}
		
		/// <summary>
		/// Lays the bombs out left to right inside the background and sizes it to fit. The running
		/// width starts at half the left border and each bomb is centred half a slot past it before
		/// the width grows by one slot. With a left border of 0.4 and slots 1.0 wide, bombs sit at
		/// 0.7, 1.7 and 2.7 and the width reaches 3.2, before half of the second border value is
		/// added.
		/// </summary>
		private void CreateDemoBombsContainer(peldador.NewToyWars.Levels.Elements.Ammunition[] availableAmmunitions) {
			float leftBackgroundWidthDimension;
			float _;
			float horizontalDimensions;
			_bombsBackground.GetWorldBordersSizes(out leftBackgroundWidthDimension
												  ,out horizontalDimensions
												  ,out _
												  ,out _);
			var containerWidthDimension	= leftBackgroundWidthDimension/2;
			var extraSpace				= _extraBackground.GetSize();
			for (int i=0; i < availableAmmunitions.Length; i++) {
				var ammunition				= availableAmmunitions[i];
				var nextPosition			= containerWidthDimension + extraSpace.x/2;
				var y 						= 0f;
				var demoAmmunition			= PoolAmmunitionGenerator.Instance.CreateDemoAmmunition(ammunition.GetType());
				demoAmmunition.SetSelected(false);				
				demoAmmunition.transform.parent 		= _bombsBackground.transform;				
				demoAmmunition.transform.localPosition 	= new Vector3(nextPosition								 					
																	  , y								 								   
																	  , -0.01f);
				mDemoAmmunitions.Add(demoAmmunition);														  
				containerWidthDimension	+= extraSpace.x;
				if (i == 0) {
					// The first slot's position is kept for the selector and for every later
					// shift.
					mFirstBombPosition 	= new Vector2(nextPosition
													  ,y);
				}
				if (i == availableAmmunitions.Length -1) {
					// The extra background is parented to the last bomb and centred on it, keeping
					// its own z, so it moves with that bomb during shifts.
					_extraBackground.transform.parent 		= demoAmmunition.transform;
					_extraBackground.transform.localPosition = new Vector3(0								  
                                            			    	,0								   
                                            			    	,_extraBackground.transform.localPosition.z);
				}				
			}
			containerWidthDimension += horizontalDimensions/2;			
			_bombsBackground.SetWorldDimensionWidth(containerWidthDimension);
			// The right chain is placed by the same mirroring rule as in RefreshConsumables, then
			// parented to the background.
			_rightShootsContainerChain.transform.localPosition 	= new Vector3(containerWidthDimension - _leftShootsContainerChain.transform.localPosition.x
																			  ,_rightShootsContainerChain.transform.localPosition.y
																			  ,_rightShootsContainerChain.transform.localPosition.z);
			_rightShootsContainerChain.transform.parent 			= _bombsBackground.transform;
		}
		
		/// <summary>
		/// The selector starts just above the camera's visible top edge (half its height above it),
		/// at the first slot's world x. It then drops past the slot by
		/// Y_DISLOCATION_FOR_BOMB_SELECTOR_ENTER, comes back up to the slot, and holds there for
		/// the last keyframe.
		/// </summary>
		private void ShowBombSelector() {
			var bombContainerWordPosition					= ((Vector2)_bombsBackground.transform.TransformPoint(mFirstBombPosition));
			var worldOrtographicSize						= GetComponent<Camera>().GetOrtographicDrawingSize();
			var bombSelectorSize							= _bombSelector.gameObject.GetSize();
			_bombSelector.gameObject.SetActive(true);
			_bombSelector.transform.position				= new Vector3(bombContainerWordPosition.x								   
                                            				 		  ,GetComponent<Camera>().transform.position.y + worldOrtographicSize.y/2 + bombSelectorSize.y/2								   
                                            				 		  ,_bombSelector.transform.position.z);
			var position 									= new Vector3(_bombSelector.transform.position.x
                                            					 		  ,bombContainerWordPosition.y
                                            					 		  ,_bombSelector.transform.position.z);
			var animationOvershootPosition					= new Vector3(_bombSelector.transform.position.x
																		  ,position.y - GameConstants.Y_DISLOCATION_FOR_BOMB_SELECTOR_ENTER
																		  ,_bombSelector.transform.position.z);
			mBombSelectorShowingAnimation	= new GameobjectPositionAnimation(GameConstants.ANIMATIONS_TIMES_FOR_BOMB_SELECTOR_ENTER
																			  ,new ValueType[]{animationOvershootPosition
																							   ,position
																							   ,position}
																			  ,_bombSelector.transform.position
																			  ,false);
			mBombSelectorShowingAnimation.AnimationEnded 	+= BombSelectorShowingAnimationEnded;
			CodeAnimationManager.Instance.ActivateAnimation(mBombSelectorShowingAnimation
															,new object[]{_bombSelector.gameObject}
															,false);
		}
		
		/// <summary>
		/// Marks the selector as shown before SelectBomb, since SelectBomb returns early without
		/// that flag.
		/// </summary>
		private void BombSelectorShowingAnimationEnded (object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			mBombSelectorShowed = true;
			SelectBomb();
		}
		
		/// <summary>
		/// Raises the front bomb's active sprite to the selected z and restarts both scale pulses
		/// from the beginning by stopping them first; the selector pulse's end then raises
		/// OnAmmunitionSelected.
		/// </summary>
		private void SelectBomb() {
			//Logic for selecting a bullet
			if (mBombSelectorShowed) {
				var demoAmmunition 						= mDemoAmmunitions.FirstOrDefault();
				demoAmmunition.SetSelected(true);
				demoAmmunition.ActiveSprite.transform.localPosition = new Vector3(demoAmmunition.ActiveSprite.transform.localPosition.x
																			      ,demoAmmunition.ActiveSprite.transform.localPosition.y
																			      ,GameConstants.Z_POSITION_OF_SELECTED_BOMB);
				CodeAnimationManager.Instance.StopAndRemoveAnimation(mBombSelectorSpriteScaleAnimation);
				CodeAnimationManager.Instance.StopAndRemoveAnimation(mDemoAmmunitionSpriteScaleAnimation);
				CodeAnimationManager.Instance.ActivateAnimation(mBombSelectorSpriteScaleAnimation, new object[]{_bombSelector});
				CodeAnimationManager.Instance.ActivateAnimation(mDemoAmmunitionSpriteScaleAnimation, new object[]{demoAmmunition.ActiveSprite});
			}
		}
		
		private void RemoveFirstBomb() {
			var demoAmmunition											= mDemoAmmunitions.First();
			mDemoAmmunitions.RemoveAt(0); //Need to remove before next move to make new container properly resized
			if (mDemoAmmunitions.Count > 0) {
				// Distance the remaining row must move left so the new front bomb lands on the
				// first slot: with the new front at x 1.7 and the first slot at 0.7, every
				// remaining bomb and the right chain move by -1.0 over 0.3 seconds.
				var bombSlotsMovement 										= mDemoAmmunitions.FirstOrDefault().transform.localPosition.x - mFirstBombPosition.x;				
				mBombsMovementAnimation	= new GameobjectPositionIncrementAnimation(new float[]{0.3f}, 
																					   new ValueType[]{new Vector3(-bombSlotsMovement, 0, 0)}, 
																					   Vector3.zero);
				mBombsMovementAnimation.AnimationEnded 						+= BombsMovementAnimationEnded;
				
				// The background shrinks by that same distance, converted from world width to
				// sprite dimension units, over the same 0.3 seconds.
				mBombsBackgroundDimensionAnimation							= new Tk2dSlicedSpriteDimensionAnimation(new float[]{0.3f},
																									         new ValueType[]{new Vector2(_bombsBackground.dimensions.x - _bombsBackground.GetWidthDimensionFromWorldWidthDimension(bombSlotsMovement),_bombsBackground.dimensions.y)},
																									         _bombsBackground.dimensions,
																									         false);
				CodeAnimationManager.Instance.StopAndRemoveAnimation(mBombsMovementAnimation);
				CodeAnimationManager.Instance.StopAndRemoveAnimation(mBombsBackgroundDimensionAnimation);
				// The right chain moves with the bombs so it stays at the background's right edge.
				CodeAnimationManager.Instance.ActivateAnimation(mBombsMovementAnimation, mDemoAmmunitions.Select(remainingAmmunition=>remainingAmmunition.gameObject)
																												 .Union(new[] { _rightShootsContainerChain })
																												 .ToArray());		
				
				CodeAnimationManager.Instance.ActivateAnimation(mBombsBackgroundDimensionAnimation
																,new tk2dSlicedSprite[]{_bombsBackground});
			}																																 																 							
			// The removed bomb is faded to zero alpha over 0.1 seconds and removed only when the
			// fade ends, through mFadingOutBombs.
			var demoBombActiveSprite	 				= demoAmmunition.ActiveSprite;
			var demoBombActiveSpriteFadeoutAnimation 	= new Tk2dSpriteAlphaAnimation(new float[]{0.1f}
																			       	   ,new ValueType[]{0f}
																				       ,demoBombActiveSprite.color.a);
			demoBombActiveSpriteFadeoutAnimation.AnimationEnded 		+= OnBombFadeoutAnimationEnded;
			mFadingOutBombs.Add(demoBombActiveSprite, demoAmmunition);
			CodeAnimationManager.Instance.ActivateAnimation(demoBombActiveSpriteFadeoutAnimation, new object[]{demoBombActiveSprite});														 
		}	
		
		/// <summary>
		/// Every sprite the finished fade reports is looked up, its bomb removed, and its entry
		/// dropped.
		/// </summary>
		private void OnBombFadeoutAnimationEnded (object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
		   foreach (var demoBombActiveSprite in e.Objects.Cast<tk2dBaseSprite>()) {
				var demoAmmunition = mFadingOutBombs[demoBombActiveSprite];
		      	demoAmmunition.Remove();
				mFadingOutBombs.Remove(demoBombActiveSprite);			
			}				  					    				
		}

		/// <summary>
		/// Runs only after a shift, so it never fires for the removal that empties the queue. When
		/// one bomb is left (for example after the second shot of three) the extra background
		/// hides, the notification shows and the danger sound plays.
		/// </summary>
		private void BombsMovementAnimationEnded (object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			if (mDemoAmmunitions.Count > 0) {
				SelectBomb();
			}
			if (mDemoAmmunitions.Count <= 1) {
				_extraBackground.SetActive(false);
				_notificationIcon.gameObject.SetActive(true);
				SoundController.PlayBombDanger();
			}
		}
		
		/// <summary>
		/// The emptied bomb container first dips by Y_DISLOCATION_FOR_BOMB_CONTAINER_EXIT and then
		/// rises until it is half its own height above the camera's visible top edge.
		/// </summary>
		private void RemoveBombSelector() {
			var world2DOrtographicSize							= GetComponent<Camera>().GetOrtographicDrawingSize();
			var worldSize										= _bombsBackground.gameObject.GetSize(true);
			var exitPositionStart		= new Vector3(_bombsBackground.transform.position.x
														     ,_bombsBackground.transform.position.y - GameConstants.Y_DISLOCATION_FOR_BOMB_CONTAINER_EXIT
														     ,_bombsBackground.transform.position.z);
			var exitPositionEnd			= new Vector3(_bombsBackground.transform.position.x
													 ,GetComponent<Camera>().transform.position.y + world2DOrtographicSize.y/2 + worldSize.y/2
													 ,_bombsBackground.transform.position.z);
			mBombSelectorExitAnimation 	= new GameobjectPositionAnimation(GameConstants.ANIMATIONS_TIMES_FOR_BOMB_CONTAINER_EXIT																										  
																			  ,new ValueType[]{exitPositionStart
																							   ,exitPositionEnd}
																			  ,_bombsBackground.transform.position);
			CodeAnimationManager.Instance.ActivateAnimation(mBombSelectorExitAnimation, new object[]{_bombsBackground.gameObject});
		}
		
		/// <summary>
		/// The breaking star appears at the selector's x and y but at the background's z.
		/// </summary>
		private void SpawnStarLoss() {
			var breakingStar									= PoolManager.Instance.PopWithoutPoolElement<CoinBreakingEffect>();									
			breakingStar.transform.position			= new Vector3(_bombSelector.transform.position.x
																  ,_bombSelector.transform.position.y
																  ,_bombsBackground.transform.position.z);												
			breakingStar.PlayFadeout(mBallisticLevelController.LevelIdentification);
		}

		/// <summary>
		/// Stops every animation this HUD keeps a field for; the bomb fades are not held in fields
		/// and are left to finish.
		/// </summary>
		private void StopRunningAnimations ()
		{
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mBombSelectorExitAnimation);
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mBombSelectorShowingAnimation);
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mDemoAmmunitionSpriteScaleAnimation);
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mBombSelectorSpriteScaleAnimation);
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mBombsMovementAnimation);
			CodeAnimationManager.Instance.StopAndRemoveAnimation(mBombsBackgroundDimensionAnimation);
		}
		
		/// <summary>
		/// Each shot removes the front bomb; on the last shot the container also leaves and the
		/// star loss effect plays.
		/// </summary>
		private void CannonShot (int numberOfRemainingShots)
		{
			RemoveFirstBomb();
			if (numberOfRemainingShots == 0) {
				RemoveBombSelector();
				SpawnStarLoss();
			}
		}
		
		/// <summary>
		/// A win is reported with an outcome for one, two or three stars; any other star value
		/// reports nothing, which leaves mReportedUsedConsumablesEvent false so OnDestroy will
		/// report GameRetry.
		/// </summary>
		private void OnEndGame (bool won
		                        ,NumberOfStars? numberOfStars
		                        ,LevelIdentification nextLevelToGo) {
			if (won) {
				switch (numberOfStars.Value) {
				case NumberOfStars.One:
					ReportUsedConsumablesEvents(UsedConsumable.OutcomeValues.GameWin1Star);
					break;
				case NumberOfStars.Two:
					ReportUsedConsumablesEvents(UsedConsumable.OutcomeValues.GameWin2Stars);
					break;
				case NumberOfStars.Three:
					ReportUsedConsumablesEvents(UsedConsumable.OutcomeValues.GameWin3Stars);
					break;
				}
			} else {
				ReportUsedConsumablesEvents(UsedConsumable.OutcomeValues.GameLose);				
			}
		}
		
		/// <summary>
		/// Logs one event per consumable in the analytics set with the current level and the
		/// outcome. The set is not cleared, and the flag is set even when nothing was logged.
		/// </summary>
		private void ReportUsedConsumablesEvents(UsedConsumable.OutcomeValues outcomeValue) {
			foreach (var consumable in mUsedConsumablesToReportInAnalytics) {
				 AnalyticsController.LogEventWithParameters(new UsedConsumable(consumable
				 															   ,LevelNameProcessor.GetCurrentLevelIdentification()
				 															   ,outcomeValue));
			}
			mReportedUsedConsumablesEvent = true;
		}

		/// <summary>
		/// Unsubscribes so the controller stops calling this HUD, stops the animations, and reports
		/// GameRetry if no end-of-game report was made, for example after a restart.
		/// </summary>
		private void OnDestroy ()
		{
			mBallisticLevelController.CannonShot -= CannonShot;
			mBallisticLevelController.OnEndGame -= OnEndGame;
			StopRunningAnimations();
			if (!mReportedUsedConsumablesEvent) {
				ReportUsedConsumablesEvents(UsedConsumable.OutcomeValues.GameRetry);
			}
		}
		#endregion
	}
}
