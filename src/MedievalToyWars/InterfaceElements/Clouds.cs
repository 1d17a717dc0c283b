/*
 * Cloud cover drawn by a tk2dTileMap that fades out once. Fade starts a one-second alpha animation
 * on every renderer under the tile map's render data and plays the cloud sound. When the animation
 * ends, the clouds are hidden and OnFadeOut is raised.
 */
using peldador.Utils.Animations;

using System;
using System.Linq;
using UnityEngine;
using peldador.Utils;

namespace peldador.MedievalToyWars.InterfaceElements
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(tk2dTileMap))]
    public class Clouds : MonoBehaviour
    {	
    	public delegate void CloudsHandler(Clouds clouds);
    	public event CloudsHandler OnFadeOut;
    	
    	private tk2dTileMap mTileMap;
    	
    	public bool Visible
    	{
    		get
    		{
    			return gameObject.activeSelf;
    		}
    		
    		set
    		{
    			gameObject.SetActive(value);
    			// Render data is toggled along with this object, so hiding covers the drawn tiles
    			// too.
    			mTileMap.renderData.SetActive(value);
    		}
    	}
    	
    	private bool mIsAlreadyFading;
    	
    	private void Awake()
    	{
    		mTileMap = GetComponent<tk2dTileMap>();
    		mIsAlreadyFading = false;
    	}

    	public void Fade()
    	{
    		if(!mIsAlreadyFading)
    		{
    			// Awake is the only place that clears this flag, so only the first Fade on this
    			// component starts the animation and sound.
    			mIsAlreadyFading = true;
    			
    			GameobjectAlphaAnimation fadeOutPanelAnimation = new GameobjectAlphaAnimation(new float[]{1f},new ValueType[]{0.0f},1.0f,false);
    			fadeOutPanelAnimation.AnimationEnded += AlphaAnimationEnded;
    			
    			GameObject[] rendererGameobjects = mTileMap.renderData.GetComponentsInChildren<Renderer>().Select(renderer => renderer.gameObject).ToArray();
    			CodeAnimationManager.Instance.ActivateAnimation(fadeOutPanelAnimation, rendererGameobjects, false);
    			
    			peldador.MedievalToyWars.SoundController.PlayCloudsSound();
    		}
    	}

    	private void AlphaAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
    	{
    		Visible = false;
    		if(OnFadeOut != null)
    			OnFadeOut(this);
    	}
    }
}
