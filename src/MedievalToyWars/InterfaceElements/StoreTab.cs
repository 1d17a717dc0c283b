/*
 * A store tab that swaps its flag animation and icon sprite when it is selected. It shows a news
 * indicator until this tab's store section is first selected. That first view is written to the
 * save data, so the indicator stays hidden on later loads.
 */
using UnityEngine;
using peldador.tk2d;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class StoreTab : MonoBehaviour
	{
		[SerializeField]
		int _selectedIconIndex;
		[SerializeField]
		int _deselectedIconIndex;
		[SerializeField]
		tk2dSpriteAnimator _animator;
		[SerializeField]
		tk2dBaseSprite _icon;
		[SerializeField]
		StoreTabs _storeTab;

		NotificationIcon mNewsIndicator;



		void Awake()
		{
			// The tab needs a NotificationIcon among its children, or Awake and SetSelected throw.
			mNewsIndicator = GetComponentInChildren<NotificationIcon>();

			mNewsIndicator.gameObject.SetActive(!SaveManagerAdditions.AlreadyViewedStoreSession(_storeTab));
		}
		public void SetSelected(bool selected)
		{
			_animator.Play((selected ? FlagTabAnimations.Select : FlagTabAnimations.Normal).ToString());

			_icon.spriteId = (selected ? _selectedIconIndex : _deselectedIconIndex);

			// Checking that the indicator is active means the save is written only on the first
			// selection.
			if (selected && mNewsIndicator.gameObject.activeSelf)
			{
				SaveManagerAdditions.SetAlreadyViewedStoreSession(_storeTab, true);
				mNewsIndicator.gameObject.SetActive(false);
			}
		}
	}
}
