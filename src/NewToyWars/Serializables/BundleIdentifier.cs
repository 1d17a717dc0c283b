/*
 * Holds the app version number entered in the inspector and exposes it read-only through Version.
 */
using UnityEngine;

namespace peldador.NewToyWars.Serializables
{
    public class BundleIdentifier : ScriptableObject
    {
        [SerializeField]
        [TooltipAttribute("Digite aqui a versão atual do aplicativo")]
        private float _version;

        //======================================PROPRIEDADES


        public float Version
        {
            get { return _version; }
        }



    }
}
