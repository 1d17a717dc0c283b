/*
 * Holds a chat text and the action to run on OK; both are fixed at construction and exposed
 * read-only.
 */
using System;

namespace peldador.MedievalToyWars.Views
{
  public class KingChatDatapack
  {
    private string _mText;
    private Action _mOkAction;
        
    public KingChatDatapack (string text, Action okAction)
    {
      this._mText = text;
      this._mOkAction = okAction;
    }

    public string Text
    {
      get
      {
        return _mText;
      }
    }

    public Action OkAction
    {
      get
      {
        return _mOkAction;
      }
    }
  }
}
