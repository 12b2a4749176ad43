/*
 * Wraps Unity's Social API for achievements and leaderboards as a singleton. Activate runs once
 * per successful setup and maps each enum name to a platform ID. On Android it also initializes
 * and activates Google Play Games, while iOS uses Social's default backend. Authenticate
 * activates, then signs in, and both Show methods sign in first when needed. CompleteAchievement
 * and AddToLeaderBoard report only when the user is already signed in; otherwise they do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using Base;

namespace Game
{
    public class SocialManager : BaseSingleton<SocialManager>
    {
        /// <summary>
        /// These enum values are the keys of achievementsList and leaderBoardsList below.
        /// </summary>
        public enum AchievementsName {normal_completed, laser_completed, one_dimension_completed, patient_completed};
        public enum LeaderBoardsName {normal, laser, one_dimension, patient, infinite };

        static Action actionSocialLogIn;
        static Action<bool> actionGetAchievements;
        static Action actionLogOut;
        static Action<bool> actionGetLeaderBoards;
        /// <summary>
        /// Set only after one platform branch finishes filling the tables. The guard keeps later
        /// Activate calls from repeating Dictionary.Add, which would throw on a duplicate key.
        /// </summary>
        bool activated = false;
        Dictionary<AchievementsName, string> achievementsList = new Dictionary<AchievementsName, string>();
        Dictionary<LeaderBoardsName, string> leaderBoardsList = new Dictionary<LeaderBoardsName, string>();


        /// <summary>
        /// On platforms other than Android and iPhone nothing is added, and activated stays false.
        /// Any exception is logged rather than rethrown.
        /// </summary>
        private void Activate()
        {
            try
            {
                if (!activated)
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        //Achievements
                        achievementsList.Add(AchievementsName.normal_completed, "YOUR_ANDROID_ACHIEVEMENT_NORMAL_ID");
                        achievementsList.Add(AchievementsName.laser_completed, "YOUR_ANDROID_ACHIEVEMENT_LASER_ID");
                        achievementsList.Add(AchievementsName.one_dimension_completed, "YOUR_ANDROID_ACHIEVEMENT_ONEDIMENSION_ID");
                        achievementsList.Add(AchievementsName.patient_completed, "YOUR_ANDROID_ACHIEVEMENT_PATIENT_ID");

                        //Leaderboards
                        leaderBoardsList.Add(LeaderBoardsName.normal, "YOUR_ANDROID_LEADERBOARD_NORMAL_ID");
                        leaderBoardsList.Add(LeaderBoardsName.laser, "YOUR_ANDROID_LEADERBOARD_LASER_ID");
                        leaderBoardsList.Add(LeaderBoardsName.one_dimension, "YOUR_ANDROID_LEADERBOARD_ONEDIMENSION_ID");
                        leaderBoardsList.Add(LeaderBoardsName.patient, "YOUR_ANDROID_LEADERBOARD_PATIENT_ID");
                        leaderBoardsList.Add(LeaderBoardsName.infinite, "YOUR_ANDROID_LEADERBOARD_INFINITE_ID");

                        // Builds a default Play Games client configuration with no builder options
                        // set.
                        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
                        

                        // InitializeInstance must come before PlayGamesPlatform.Activate, which
                        // makes Play Games the backend behind Unity's Social calls.
                        PlayGamesPlatform.InitializeInstance(config);
                        // Activate the Google Play Games platform
                        PlayGamesPlatform.Activate();

                        activated = true;
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        //Achievements
                        achievementsList.Add(AchievementsName.normal_completed, "YOUR_IOS_ACHIEVEMENT_NORMAL_ID");
                        achievementsList.Add(AchievementsName.laser_completed, "YOUR_IOS_ACHIEVEMENT_LASER_ID");
                        achievementsList.Add(AchievementsName.one_dimension_completed, "YOUR_IOS_ACHIEVEMENT_ONEDIMENSION_ID");
                        achievementsList.Add(AchievementsName.patient_completed, "YOUR_IOS_ACHIEVEMENT_PATIENT_ID");

                        //Leaderboards
                        leaderBoardsList.Add(LeaderBoardsName.normal, "YOUR_IOS_LEADERBOARD_NORMAL_ID");
                        leaderBoardsList.Add(LeaderBoardsName.laser, "YOUR_IOS_LEADERBOARD_LASER_ID");
                        leaderBoardsList.Add(LeaderBoardsName.one_dimension, "YOUR_IOS_LEADERBOARD_ONEDIMENSION_ID");
                        leaderBoardsList.Add(LeaderBoardsName.patient, "YOUR_IOS_LEADERBOARD_PATIENT_ID");
                        leaderBoardsList.Add(LeaderBoardsName.infinite, "YOUR_IOS_LEADERBOARD_INFINITE_ID");

                        // iOS needs no extra setup here, because Social already uses Game Center
                        // there.
                        activated = true;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("Error activating socials");
                Debug.Log(e.Message);
            }
            
        }

        /*************************************
         * Authenticate
         *************************************/
        public void Authenticate(Action callback = null)
        {
            // Called on every Authenticate. Once activated is true, the call does nothing.
            Activate();
            

            // If activation failed or the platform is unsupported, the callback is never invoked.
            if (activated)
            {
                if (!Social.localUser.authenticated)
                {
                    // The callback runs whether sign-in succeeded or failed, so callers must check
                    // authenticated again.
                    Social.localUser.Authenticate((bool success) =>
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    });
                }
                else
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
            }
        }

        /*************************************
        * Achievements
        *************************************/

        public void ShowAchivements()
        {
            // This check runs again inside the action, because sign-in may fail before the action
            // is invoked.
            Action showAchievementsAction = () =>
            {
                if (Social.localUser.authenticated)
                {
                    Social.ShowAchievementsUI();
                }
            };

            if (!Social.localUser.authenticated)
            {
                Authenticate(showAchievementsAction);
            }
            else
            {
                showAchievementsAction();
            }
        }

        /// <summary>
        /// Reports 100 progress for the named achievement. When the user is not signed in nothing
        /// is sent, and the result of the report is ignored.
        /// </summary>
        public void CompleteAchievement(AchievementsName name)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(achievementsList[name], 100d, (bool success) =>{
                });
            }
        }

        /*************************************
        * Leaderboards
        *************************************/

        public void ShowLeaderBoards()
        {
            // As with achievements, the UI opens only if authentication has actually succeeded.
            Action showLeaderboardsAction = () =>
            {
                if (Social.localUser.authenticated)
                {
                    Social.ShowLeaderboardUI();
                }
            };

            if (!Social.localUser.authenticated)
            {
                Authenticate(showLeaderboardsAction);
            }
            else
            {
                showLeaderboardsAction();
            }
        }

        /// <summary>
        /// Submits value to the leaderboard mapped from name, only while signed in, and ignores
        /// whether the submission succeeded.
        /// </summary>
        public void AddToLeaderBoard(LeaderBoardsName name, int value)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(value, leaderBoardsList[name], (bool success) => {
                });
            }
        }
    }
}
