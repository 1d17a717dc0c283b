/*
 * A level-completed action that reports the achievement set on the field to the social network
 * each time it runs, whatever the finish result. The review-button and video-reward actions, by
 * contrast, act only on Accomplish.
 */
using UnityEngine;

using peldador.MedievalToyWars.GamingSocialNetwork;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Serializables.Actions;

namespace peldador.MedievalToyWars.Serializables.Actions
{
    public class ReportAchievementAction : ILevelCompletedAction
    {
        #region Inspector

        [SerializeField]
        private Achievements _achievement;

        #endregion

        public void Run(LevelIdentification currentLevelIdentification,
            peldador.NewToyWars.LevelFinishResult levelFinishResult)
        {
            SocialNetwork.ReportAchievement(_achievement);
        }
    }
}
