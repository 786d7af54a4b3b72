/*
 * Keeps integer settings in PlayerPrefs, keyed by each Setting name, with an in-memory copy for
 * reads. Awake registers the static Instance and empties the cache. Start then loads every
 * setting, writes defaults for missing keys and sets bInit. The static getters read only the
 * cache. SaveOption writes PlayerPrefs and the cache together, so the two stay equal as long as
 * every write goes through it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PhantoUtils.VR;

namespace Lorvetix
{
    public enum Setting
    {
        PauseUI, License 
    }

    //저장할 데이터들
    public class SaveData : MonoBehaviour
    {
        public static SaveData Instance;
        public bool bInit = false;

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this);

            arrSetting.Clear();
        }

        #region PlayerPref
        private Dictionary<Setting, int> arrSetting = new Dictionary<Setting, int>();
        #endregion

        #region init
        void Start()
        {
            // Casting 0..count-1 to Setting relies on the enum values running consecutively from
            // 0, which holds for PauseUI (0) and License (1).
            int iCount = Util.EnumLength<Setting>();

            for(int i=0; i<iCount; i++)
            {
                Setting setting = (Setting)i;

                int value = PlayerPrefs.GetInt(setting.ToString(), -1);
                // -1 marks a missing key. On a fresh install License gets 0 and today's date is
                // stored under LCDate, while every other setting gets 1 (on).
                if(value == -1)
                {
                    if (setting.Equals(Setting.License))
                    {
                        value = 0;
                        PlayerPrefs.SetString("LCDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                    }
                    else
                    {
                        value = 1;
                    }
                    PlayerPrefs.SetInt(setting.ToString(), value);
                }

                PlayerPrefs.Save();

                Debug.Log("default init data key : " + setting.ToString() + ", value : " + value);
                // Add throws on an existing key; Awake's Clear leaves the dictionary empty for
                // this single loading pass.
                arrSetting.Add(setting, value);
            }

            bInit = true;
        }
        #endregion

        #region PublicFunc
        /// <summary>
        /// Returns true only when the cached value is exactly 1, so 0 or any other number reads as
        /// false. An option that Start has not loaded yet makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public static bool GetOption(Setting option)
        {
            //0 false, 1 true
            if (Instance.arrSetting[option] != 1)
                return false;

            return true;
        }

        public static int GetOption_Int(Setting option)
        {
            //0 false, 1 true
            return Instance.arrSetting[option];
        }

        public static void SaveOption(Setting setting, bool state)
        {
            int newValue = state ? 1 : 0;
            SaveOption(setting, newValue);
        }

        public static void SaveOption(Setting setting, int value)
        {
            PlayerPrefs.SetInt(setting.ToString(), value);
            PlayerPrefs.Save();

            // The indexer assignment adds the key if it is absent, so this works even for a
            // setting that is not cached yet.
            Instance.arrSetting[setting] = value;
        }
        #endregion
    }
}
