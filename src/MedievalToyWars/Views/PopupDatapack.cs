/*
 * Describes a popup to show: its type, width, text, optional close action and button definitions,
 * plus optional subviews keyed by position. Every constructor overload funnels into the first one,
 * and the overloads taking PopupSizes cast it to an int width. Type, width, text, close action and
 * buttons are fixed after construction. Subviews are added later through AddSubview and looked up
 * by position. ButtonDefinition and Subview are nested holders for the button list and the subview
 * entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
    public class PopupDatapack {
        private PopupType _mPopupType;
        private int _mPopupWidth; 
        private string _mText; 
        private Action _mOnCloseAction;
        private ButtonDefinition[] _mButtons;
        /// <summary>
        /// This is the main constructor. Because buttons is a params array, a call that lists no
        /// buttons gets an empty array.
        /// </summary>
        public PopupDatapack (PopupType popupType, int width, string text, Action onCloseAction, params ButtonDefinition[] buttons)
        {
            _mPopupType = popupType;
            _mPopupWidth = width;
            _mText = text;
            _mOnCloseAction = onCloseAction;
            _mButtons = buttons;
        }

        /// <summary>
        /// Passes null explicitly for the params array, so Buttons is null here rather than empty;
        /// code reading Buttons has to handle both cases.
        /// </summary>
        public PopupDatapack (PopupType popupType, int width, string text)
            : this (popupType, width, text, null, null)
        {
        }

        public PopupDatapack (PopupType popupType, int width, string text, Action onCloseAction)
            : this (popupType, width, text, onCloseAction, null)
        {
        }

        /// <summary>
        /// Casting PopupSizes to int makes the enum's underlying value the width.
        /// </summary>
        public PopupDatapack (PopupType popupType, PopupSizes popupSize, string text)
            : this (popupType, (int)popupSize, text, null, null)
        {
        }

        public PopupDatapack (PopupType popupType, PopupSizes popupSize, string text, Action onCloseAction)
            : this (popupType, (int)popupSize, text, onCloseAction, null)
        {
        }

        public PopupDatapack (PopupType popupType, PopupSizes popupSize, string text, params ButtonDefinition[] buttons)
            : this (popupType, (int)popupSize, text, null, buttons)
        {
        }

        public PopupDatapack (PopupType popupType, PopupSizes popupSize, string text, Action onCloseAction, params ButtonDefinition[] buttons)
            : this (popupType, (int)popupSize, text, onCloseAction, buttons)
        {
        }

        public PopupType PopupType {
            get {
                return _mPopupType;
            }
        }

        public int Width {
            get {
                return _mPopupWidth;
            }
        }

        public string Text {
            get {
                return _mText;
            }
        }

        public Action OnCloseAction {
            get {
                return _mOnCloseAction;
            }
        }

        public ButtonDefinition[] Buttons {
            get {
                return _mButtons;
            }
        }

        /// <summary>
        /// Holds at most one subview per position and starts empty.
        /// </summary>
        private Dictionary<SubviewPosition, Subview> mSubviews = new Dictionary<SubviewPosition, Subview>();

        public void AddSubview (GameObject subView, SubviewPosition subViewPosition, float zPosition, float beforeMargin = 0, float afterMargin = 0, Action onClosePopup = null) {
            // Indexer assignment replaces any subview already stored at that position instead of
            // throwing.
            mSubviews [subViewPosition] = new Subview (subView, zPosition, beforeMargin, afterMargin, onClosePopup);
        }
        public bool HasSubview (SubviewPosition position) {
            // True only when a subview is stored for the position, since GetSubview returns null
            // otherwise.
            return (GetSubview (position) != null);
        }
        public Subview GetSubview (SubviewPosition position) {
            if (mSubviews.ContainsKey (position)) {
                return mSubviews [position];
            }
            return null;
        }

        /// <summary>
        /// Holds the button text, the action to run and whether the button answers the back button;
        /// that flag defaults to false.
        /// </summary>
        public class ButtonDefinition
        {
            private string _mTitle;
            private Action _mActionToDo;
            private bool _mRespondsBackButton;

            public ButtonDefinition (string title, Action actionToDo, bool respondsBackButton = false)
            {
                _mTitle = title;
                _mActionToDo = actionToDo;
                _mRespondsBackButton = respondsBackButton;
            }

            public string Title {
                get {
                    return _mTitle;
                }
            }

            public Action ActionToDo {
                get {
                    return _mActionToDo;
                }
            }

            public bool RespondsBackButton {
                get {
                    return _mRespondsBackButton;
                }
            }
        }

        /// <summary>
        /// Subview entry: the view object, its z position, the margins before and after it (0 by
        /// default in AddSubview) and an optional callback for when the popup closes.
        /// </summary>
        public class Subview {
            private GameObject _mView;
            private float _mZPosition;
            private float _mBeforeMargin;
            private float _mAfterMargin;
            private Action mOnClosePopup;

            public Subview (GameObject view, float zPosition, float beforeMargin, float afterMargin, Action onClosePopup) {
                _mView = view;
                _mZPosition = zPosition;
                _mBeforeMargin = beforeMargin;
                _mAfterMargin = afterMargin;
                this.mOnClosePopup = onClosePopup;
            }

            public GameObject View {
                get {
                    return _mView;
                }
            }

            public float ZPosition {
                get {
                    return _mZPosition;
                }
            }

            public float BeforeMargin {
                get {
                    return _mBeforeMargin;
                }
            }

            public float AfterMargin {
                get {
                    return _mAfterMargin;
                }
            }

            /// <summary>
            /// Runs the close callback if one was given; with a null callback this does nothing.
            /// </summary>
            public void OnClose() {
                if (mOnClosePopup != null) {
                    mOnClosePopup ();
                }
            }
        }
    }
}
