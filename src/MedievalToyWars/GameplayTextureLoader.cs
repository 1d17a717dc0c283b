/*
 * Registers texture managers for every chapter's sprite collection and for each frame of every
 * animated trajectory, loads a chapter's collection plus all trajectory frames on request, and
 * unloads them when a level outside that chapter finishes loading. The static constructor attaches
 * OnEndLoadingLevel to the loading manager's event, so the hook exists once anything touches this
 * class. RegisterAllTextureCollections must run before LoadGameplayTextures or
 * GetGameplayTextureCollection, because those look managers up by the same collection names.
 * sCurrentChapterIdentification is written on load and read at level end to decide whether to
 * unload.
 */
using System;

using UnityEngine;

using peldador.Utils;
using peldador.TextureLoader;

using peldador.MedievalToyWars.Levels;
using peldador.NewToyWars.Databases;
using peldador.NewToyWars.Loading;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Identification;
using peldador.NewToyWars.Destroyer;


namespace peldador.MedievalToyWars
{
    public static class GameplayTextureLoader
    {
        /// <summary>
        /// Chapter whose collection was last loaded; it stays null until
        /// LoadGameplayTextureCollection runs, and while it is null OnEndLoadingLevel unloads
        /// nothing.
        /// </summary>
        private static ChapterIdentification sCurrentChapterIdentification;
                
        /// <summary>
        /// Runs once, before the first use of any member, so the level-end hook is attached on
        /// first access to the class.
        /// </summary>
        static GameplayTextureLoader()
        {
            LoadingManager.OnEndLoadingLevel += OnEndLoadingLevel;
        }

        public static void RegisterAllTextureCollections()
        {
            //This could have been done with a folder search, but this way we are sure that
            //all chapter are registered in the database
            foreach(var chapter in ChaptersDatabase.GetAllChapters())
            {
                // The collection name is the key later used by load, unload and get, so every
                // chapter must map to the same name here and there.
                string texturesCollectionName = ChapterDecoration.ChapterDataRetriever.GetSpecificGuiElementsCollectionName(chapter.Identification);
                TextureLoaderManager.AddTextureManager(
                    texturesCollectionName, 
                    new Tk2dSpriteCollectionTextureManager(texturesCollectionName)
                    );
            }
            
            // Frame j of the animation for an ammunition type named X points to
            // <Textures>/<Trajectory>/X/X followed by j as two digits, e.g. j = 3 gives X03. The
            // manager is keyed by the configuration's texture name at index j, so the order of
            // GetTexturesNames must follow the frame numbering.
            IterateThroughtTrajectoryAnimations((ammunitionType, trajectoryAnimationConfiguration) =>
            {
                string[] texturesNames = trajectoryAnimationConfiguration.GetTexturesNames().ToArray();
                
                for(int j=0; j<texturesNames.Length; ++j)
                {
                    string imageLocation = SpecialFolders.Textures + "/" + 
                        SpecialFolders.Trajectory + "/" + 
                        ammunitionType.Name + "/" +
                        ammunitionType.Name + j.ToString("D2");
                        
                    TextureLoaderManager.AddTextureManager(texturesNames[j], new UnityTextureManager(imageLocation));
                }            
            });
        }

        /// <summary>
        /// Visits each ammunition type in TRAJECTORY_CONFIGURATIONS and calls action only for
        /// configurations with HasAnimation; register, load and unload all share it, so they touch
        /// the same texture set.
        /// </summary>
        private static void IterateThroughtTrajectoryAnimations(Action<Type, TrajectoryAnimationConfiguration> action)
        {
            foreach(Type ammunitionType in GameConstants.TRAJECTORY_CONFIGURATIONS.Keys)
            {
                TrajectoryConfiguration trajectoryConfiguration = GameConstants.TRAJECTORY_CONFIGURATIONS[ammunitionType];
                
                if(trajectoryConfiguration.HasAnimation)
                {
                    action(ammunitionType, trajectoryConfiguration.AnimationConfiguration);
                }
            }
        }

        private static void UnloadGameplayTextureCollection(ChapterIdentification chapterIdentification)
        {
            TextureLoaderManager.Unload(ChapterDecoration.ChapterDataRetriever.GetSpecificGuiElementsCollectionName(chapterIdentification));
        }
        
        private static void UnloadTrajectoryAnimationsTextures()
        {
            IterateThroughtTrajectoryAnimations((ammunitionType, trajectoryAnimationConfiguration) =>
            {
                foreach(string textureName in trajectoryAnimationConfiguration.GetTexturesNames())
                {
                    TextureLoaderManager.Unload(textureName);
                }
            });
        }
        
        /// <summary>
        /// Records the chapter before loading so the level-end hook knows what to unload, and skips
        /// Load when the collection is already loaded, so repeated calls for one chapter do no
        /// extra loading.
        /// </summary>
        private static void LoadGameplayTextureCollection(ChapterIdentification chapterIdentification)
        {
            sCurrentChapterIdentification = chapterIdentification;
            string textureCollectionName = ChapterDecoration.ChapterDataRetriever.GetSpecificGuiElementsCollectionName(chapterIdentification);
            
            if(!TextureLoaderManager.IsLoaded(textureCollectionName))
            {
                TextureLoaderManager.Load(ChapterDecoration.ChapterDataRetriever.GetSpecificGuiElementsCollectionName(chapterIdentification));
            }
        }
        
        /// <summary>
        /// Applies the same IsLoaded guard to each frame texture; all animated trajectory textures
        /// load whatever the chapter.
        /// </summary>
        private static void LoadTrajectoryAnimationsTextures()
        {
            IterateThroughtTrajectoryAnimations((ammunitionType, trajectoryAnimationConfiguration) =>
            {
                foreach(string textureName in trajectoryAnimationConfiguration.GetTexturesNames())
                {
                    if(!TextureLoaderManager.IsLoaded(textureName))
                    {
                        TextureLoaderManager.Load(textureName);
                    }
                }
            });
        }
        
        /// <summary>
        /// Loads the chapter collection first, which also records the current chapter, then the
        /// trajectory frames.
        /// </summary>
        public static void LoadGameplayTextures(ChapterIdentification chapterIdentification)
        {
            LoadGameplayTextureCollection(chapterIdentification);
            LoadTrajectoryAnimationsTextures();
        }
        
        /// <summary>
        /// Looks the collection up under the same name key used when it was registered and loaded.
        /// </summary>
        public static tk2dSpriteCollectionData GetGameplayTextureCollection(ChapterIdentification chapterIdentification)
        {
            return TextureLoaderManager.GetTexture<tk2dSpriteCollectionData>(
                ChapterDecoration.ChapterDataRetriever.GetSpecificGuiElementsCollectionName(chapterIdentification));
        }
        
        /// <summary>
        /// If the finished level name yields no level identification, or a level in a chapter other
        /// than the loaded one, both the chapter collection and all trajectory textures are
        /// unloaded. For example, with chapter 2 loaded, a level of chapter 2 keeps everything,
        /// while a level of chapter 3 or a name that gives null unloads it all.
        /// </summary>
        private static void OnEndLoadingLevel(string loadingLevelName)
        {
            LevelIdentification loadingLevelIdentification = 
                LevelNameProcessor.TryGetLevelIdentification(loadingLevelName);
            
            if(sCurrentChapterIdentification != null)
            {
                if(loadingLevelIdentification == null || 
                    !loadingLevelIdentification.ChapterId.Equals(sCurrentChapterIdentification.ChapterId)) //If loading a level of another chapter, unload assets
                {
                    UnloadGameplayTextureCollection(sCurrentChapterIdentification);
                    UnloadTrajectoryAnimationsTextures();
                }
            }
        }
    }
}
