using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

namespace MeltatoDriving
{
    /// <summary>
    /// Missions taken in turn from tasks. The saved players data keeps the current index and the
    /// missions passed; the progress of the current mission is kept in PlayerPrefs.
    /// </summary>
    public class TasksManager : MonoBehaviour
    {
        public List<TaskInfo> tasks;

        public int missionsPassed
        {
            get { return SaveManager.playersDataSave.missionsPassed; }
        }

        void Start()
        {
            GetCurrentTask().currentValue = PlayerPrefs.GetInt("TaskProgress");
        }

        public TaskInfo GetCurrentTask()
        {
            return tasks[SaveManager.playersDataSave.currentTask % tasks.Count];
        }

        public string getCurrentTaskStrings()
        {
            return ScriptLocalization.Get(GetCurrentTask().name);
        }

        public int GetRewardAmount()
        {
            return GetCurrentTask().reward;
        }

        public bool isTaskCompleted()
        {
            return GetCurrentTask().currentValue >= GetCurrentTask().totalValue;
        }

        /// <summary>
        /// Returns the reward of the completed task and moves on to the next one; the caller pays
        /// the coins.
        /// </summary>
        public int getNewTask()
        {
            int reward = GetRewardAmount();
            GetCurrentTask().currentValue = 0;
            SaveManager.playersDataSave.missionsPassed++;
            SaveManager.playersDataSave.currentTask = (SaveManager.playersDataSave.currentTask + 1) % tasks.Count;
            SaveManager.Instance.playersData.SaveData();
            PlayerPrefs.SetInt("TaskProgress", 0);
            return reward;
        }

        public void GameEnded()
        {
            PlayerPrefs.SetInt("TaskProgress", GetCurrentTask().currentValue);
            PlayerPrefs.Save();
        }

        public void ObstaclePassed(GameObject obstacle)
        {
            CountTask(taskType.pass);
        }

        public void ObstaclePushed(GameObject obstacle)
        {
            CountTask(taskType.push);
        }

        public void ObstacleCrashed(GameObject obstacle)
        {
            CountTask(taskType.crash);
        }

        /// <summary>
        /// Counting stops at totalValue; the player is told once, when the task completes.
        /// </summary>
        private void CountTask(taskType type)
        {
            TaskInfo task = GetCurrentTask();
            if (task.type != type || isTaskCompleted())
            {
                return;
            }

            task.currentValue++;

            if (isTaskCompleted())
            {
                AchievmentInfo info = new AchievmentInfo();
                info.Description = getCurrentTaskStrings();
                GameController.Instance.canvasGame.achievmentInfoCompleted(info);
            }
        }
    }
}
