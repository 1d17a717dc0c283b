/*
 * In Awake, reads the equipped hat alias and sets this object's sprite id to that hat's sprite id
 * from the hats database.
 */
using peldador.MedievalToyWars.Databases;
using UnityEngine;

namespace peldador.MedievalToyWars.Skins
{
    [RequireComponent(typeof(tk2dBaseSprite))]
    [DisallowMultipleComponent]
    public class HatReceiver : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake before SetHat uses it.
        /// </summary>
        private tk2dBaseSprite mSprite;

        private void Awake()
        {
            mSprite = GetComponent<tk2dBaseSprite>();
            string actualHat = SkinCentral.GetActualHat();
            SetHat(actualHat);
        }

        private void SetHat(string hatAlias)
        {
            var hat = HatsDatabase.Instance.Entries[hatAlias];
            mSprite.spriteId = hat.SpriteId;
        }
    }
}
