/*
 * Social network entry point whose state never becomes authenticated: Autenticated always returns
 * false and Authenticate reports false to its callback, while Initialize, ShowAchievementsDialog
 * and ReportAchievement do nothing.
 */
using System;

using UnityEngine;

namespace peldador.MedievalToyWars.GamingSocialNetwork
{
    public static class SocialNetwork
    {
        public static bool Autenticated
        {
            get
            {
                return false;
            }
        }
        
        private static Action<bool> mAuthenticationResult;
        
        public static void Initialize()
        {
        }

        /// <summary>
        /// The callback runs synchronously, before Authenticate returns; a null callback is
        /// skipped.
        /// </summary>
        public static void Authenticate(Action<bool> result)
        {
            if(result != null)
            {
                result(false);
            }
        }

        public static void ShowAchievementsDialog()
        {
            
        }

        public static void ReportAchievement(Achievements achievement)
        {
        }

        /// <summary>
        /// Runs action at once when authenticated, otherwise asks Authenticate and runs it only on
        /// success; since Authenticate reports false, action does not run.
        /// </summary>
        private static void DoWhenLogged(Action action)
        {
            if(Autenticated)
            {
                action();
            }
            else
            {
                Authenticate(delegate(bool success)
                {
                    if(success)
                    {
                        action();
                    }
                });
            }
        }
    }
}
