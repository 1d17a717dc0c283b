/*
 * Shows one currency's amount in a tk2d text mesh, as "value/limit" for chapter currencies, and
 * keeps it in step with the currency. Awake resolves the currency from the inspector enum and
 * prepares the icon scale animation and the marquee. For addable currencies it also subscribes to
 * value changes, which OnDestroy removes. Amounts are written directly by SetCounterValue or
 * counted by the marquee through SetCounterValueAnimated, and Update stops the marquee once it
 * reaches the real value. Automatic updates work only when enabled in the inspector and can be
 * suspended by locks.
 */
using System;

using UnityEngine;

using peldador.NewToyWars.Finance;
using peldador.Utils.Typing;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.tk2d;

namespace peldador.MedievalToyWars.InterfaceElements
{
    [DisallowMultipleComponent]
    public class CurrencyCounter : MonoBehaviour
    {	
        [SerializeField]
        private MarqueeBehaviour _marqueeBehaviour;
    	[SerializeField]
    	private tk2dTextMesh _quantityCounter;
    	[SerializeField]
    	private tk2dBaseSprite _currencyIcon;
        [SerializeField]
        private TypeOfCurrencies _currency;
        /// <summary>
        /// Inspector switch; when false, UpdateAutomatically stays false and its setter does
        /// nothing.
        /// </summary>
        [SerializeField]
        private bool _updateAutomatically;
    	
        private BaseCurrencyType mCurrencyType;
    	private Tk2dSpriteScaleAnimation mScaleAnimation;
        
        private Tk2dTextMeshContainer mTextMeshContainer;
    	
        private Action mOnMarqueeEndedHandler;
        
        /// <summary>
        /// Setting UpdateAutomatically to false adds a lock here and setting it to true removes
        /// one; while IsLocked is true, automatic updates are off.
        /// </summary>
        private Semaphore mUpdateAutomaticallyLockSemaphore;
        
    	public bool UpdateAutomatically
    	{
    		get
    		{
        		return _updateAutomatically && !mUpdateAutomaticallyLockSemaphore.IsLocked;
    		}
    		
    		set
    		{
        		if(_updateAutomatically)
        		{
            		if(value)
            		{
                		mUpdateAutomaticallyLockSemaphore.RemoveLock();
            		}
            		else
            		{
                		mUpdateAutomaticallyLockSemaphore.AddLock();
            		}
        		}
    		}
    	}
    	
    	public Vector3 CurrencyIconPosition
    	{
    	    get
    	    {
        	    return _currencyIcon.transform.position;
    	    }
    	}
    	
        public TypeOfCurrencies Currency
        {
            get
            {
                return _currency;
            }
        }
    	
    	/// <summary>
    	/// Null when the currency is not addable; Awake and OnDestroy check this before touching
    	/// the change event.
    	/// </summary>
    	public BaseAddableCurrencyType AddableCurrencyType
    	{
            get
            {
                return mCurrencyType as BaseAddableCurrencyType;
            }
    	}
    	
    	/// <summary>
    	/// Non-null only for chapter currencies, which switches the text to the value/limit form.
    	/// </summary>
    	public ChapterCurrencyType ChapterCurrencyType
    	{
            get
            {
                return mCurrencyType as ChapterCurrencyType;
            }
    	}

    	private void Awake()
    	{
        	// Created first because UpdateAutomatically, read a few lines below, depends on it.
        	mUpdateAutomaticallyLockSemaphore = new Semaphore();
        	
    	    // The enum member name is the key handed to CurrencyManager.
    	    mCurrencyType = CurrencyManager.Instance.GetCurrency(_currency.ToString());
    	    
    		mScaleAnimation = new Tk2dSpriteScaleAnimation(GameConstants.TIME_AND_SCALE_CURRENCY_ICON_SCALE_ANIMATION.GetTimes(), GameConstants.TIME_AND_SCALE_CURRENCY_ICON_SCALE_ANIMATION.GetScales(), _currencyIcon.scale, false);
    		// The starting amount is written only when automatic updates are on.
    		if(UpdateAutomatically)
    		UpdateValue(false);
    		
    		mTextMeshContainer = new Tk2dTextMeshContainer(_quantityCounter);
    		
    		_marqueeBehaviour.RoundToInt = true;
            _marqueeBehaviour.TargetTextMesh = mTextMeshContainer;
    		    		
            // The marquee uses the same value/limit format as SetCounterValue, with the rounded
            // limit passed as AdditionalData.
            if(ChapterCurrencyType != null)
            {
                _marqueeBehaviour.CustomFormat = "{0}/{1}";
    		    _marqueeBehaviour.AdditionalData = Mathf.RoundToInt(ChapterCurrencyType.Limit).ToString();
            }
            
            _marqueeBehaviour.OnEnded += MarqueeBehaviourOnEnded;
            
            if(AddableCurrencyType != null)
            {
                AddableCurrencyType.CurrencyValueChanged += OnCurrencyValueChanged;
            }
    	}
    	
        private void Update()
        {
            // While counting, the marquee stops once its shown value reaches or passes the real
            // value, and the exact value is then written. Counting toward 50 while the currency
            // holds 40 stops at 40 and shows 40.
            if(_marqueeBehaviour.IsRunning)
            {
                float actualValue = mCurrencyType.GetValue();
                if(_marqueeBehaviour.CurrentValue >= actualValue)
                {
                    _marqueeBehaviour.StopRunning();
                    
                    UpdateValue(false);
                }
            }
        }
        
        private void MarqueeBehaviourOnEnded(MarqueeBehaviour marqueeBehaviour)
        {
            if(mOnMarqueeEndedHandler != null)
            {
                mOnMarqueeEndedHandler();
            }
        }
        
        private void OnCurrencyValueChanged(BaseAddableCurrencyType baseAddableCurrencyType, float value, float increment)
        {
            // Skipped while disabled or locked, so a locked counter keeps its shown value until
            // UpdateValue or SetCounterValue writes a new one.
            if(UpdateAutomatically)
            {
                SetCounterValue(value);
            }
        }
        
        private void StopScaleAnimation()
    	{
    	    CodeAnimationManager.Instance.StopAndRemoveAnimation(mScaleAnimation);
    	}
    	
    	private void OnDestroy()
    	{
            if(AddableCurrencyType != null)
            {
                AddableCurrencyType.CurrencyValueChanged -= OnCurrencyValueChanged;
            }
    	    
    	    StopScaleAnimation();
    	}
    	
    	private float GetActualRealValue()
    	{
        	return mCurrencyType.GetValue();
    	}
    	
        public void PlayIconScaleAnimation()
        {
            // Any running instance is stopped and removed before the same animation object is
            // activated again.
            StopScaleAnimation();
            
    		CodeAnimationManager.Instance.ActivateAnimation(mScaleAnimation, new tk2dBaseSprite[] { _currencyIcon }, false);
    	}
    	
    	/// <summary>
    	/// Sets the counter text to the actual currency value.
    	/// </summary>
    	/// <param name="animated">Whether to play the icon scale animation.</param>
    	public void UpdateValue(bool animated)
    	{
    		SetCounterValue(GetActualRealValue());
    		if(animated)
    			PlayIconScaleAnimation();
    	}
    	
    	/// <summary>
    	/// Sets the counter value.
    	/// </summary>
    	/// <param name="value">New counter value.</param>
    	public void SetCounterValue(float value, bool assertValid=true)
    	{
    	    if(assertValid)
    	    {
    	        var actualValue = GetActualRealValue();
    	    }
    	    
    	    // Mathf.RoundToInt rounds halves to even, so 12.5 shows 12, or 12/30 with a limit of
    	    // 30.
    	    int roundedValue = Mathf.RoundToInt(value);
    	    if(ChapterCurrencyType != null)
    	    {
    	        _quantityCounter.text = String.Format("{0}/{1}", roundedValue, Mathf.RoundToInt(ChapterCurrencyType.Limit));
    	    }
    	    else
    	    {
    	        _quantityCounter.text = roundedValue.ToString();
    	    }
    	}
    	
    	/// <summary>
    	/// Counts the display from its current number toward value over time; onEndedHandler
    	/// replaces any earlier handler and runs when the marquee raises OnEnded.
    	/// </summary>
    	public void SetCounterValueAnimated(float value, float time, Action onEndedHandler)
    	{
        	float actualValue = GetActualRealValue();
        	
        	mOnMarqueeEndedHandler = onEndedHandler;
        	
        	// A running marquee only gets a new goal and keeps counting from where it is.
        	if(_marqueeBehaviour.IsRunning)
        	{
            	_marqueeBehaviour.SetNewGoal(value);
        	}
        	else
        	{
            	// The start value is parsed from the shown text before any '/', so "12/30" starts
            	// at 12; the text must hold a number.
            	_marqueeBehaviour.StartRunning(float.Parse(mTextMeshContainer.Text.Split('/')[0]), value, time);
        	}
    	}
    }
}
