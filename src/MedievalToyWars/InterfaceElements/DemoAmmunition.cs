/*
 * Ammunition icon with a selected and a deselected bomb sprite, and SetSelected keeps exactly one
 * of them active. OnEnable resets both to white, RestoreScale returns both to (2, 2, 1), and
 * Remove hands destruction to the BaseObjectDestroyMethod on the same object.
 */
using UnityEngine;
using peldador.NewToyWars.Destroyer;

namespace peldador.MedievalToyWars.InterfaceElements
{
    public class DemoAmmunition : MonoBehaviour
    {
    	[SerializeField]
    	private tk2dBaseSprite _selectedBombSprite;
    	[SerializeField]
    	private tk2dBaseSprite _deselectedBombSprite;
    	
        private static readonly Vector3 SELECTED_BOMB_NORMAL_SCALE = new Vector3(2f,2f,1f);
        private static readonly Vector3 DESELECTED_BOMB_NORMAL_SCALE = new Vector3(2f,2f,1f);
        
        private BaseObjectDestroyMethod mObjectDestroyMethod;
    	
    	/// <summary>
    	/// Checks the selected sprite first and returns null when neither sprite object is active.
    	/// </summary>
    	public tk2dBaseSprite ActiveSprite
    	{
    		get
    		{
    			if(_selectedBombSprite.gameObject.activeSelf)
    			{
    				return _selectedBombSprite; 
    			}
    			
    			if(_deselectedBombSprite.gameObject.activeSelf)
    			{
    				return _deselectedBombSprite;
    			}

				return null;
    		}
    	}
    	
    	private void Awake()
    	{
        	// Fetched once; Remove relies on this component being present on the same GameObject.
        	mObjectDestroyMethod = GetComponent<BaseObjectDestroyMethod>();
    	}
    	
    	/// <summary>
    	/// Restore the sprites' color on enable.
    	/// </summary>
    	private void OnEnable()
    	{
        	_selectedBombSprite.color = _deselectedBombSprite.color = Color.white;
    	}
    	
    	public void SetSelected(bool isSelected)
    	{
    		_selectedBombSprite.gameObject.SetActive(isSelected);
    		_deselectedBombSprite.gameObject.SetActive(!isSelected);
    	}
    	
    	public void RestoreScale()
    	{
    	    _selectedBombSprite.scale = SELECTED_BOMB_NORMAL_SCALE;
        	_deselectedBombSprite.scale = DESELECTED_BOMB_NORMAL_SCALE;
    	}
    	
    	//NOT USING THE METHOD DIRECTLY TO AVOID COLLIDING WITH THE NAME OF THE Destroy METHOD
    	public void Remove()
    	{
    		mObjectDestroyMethod.Destroy();
    	}
    }
}
