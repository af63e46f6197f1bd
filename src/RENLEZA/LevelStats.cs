/*
 * Keeps the best star count for each world and level in two modes, campaign and survival, both in
 * memory and in PlayerPrefsPlus. Keys have the form world_type_level, with 1-based world and level
 * and with type 1 for campaign and 2 for survival. The static constructor first copies old
 * per-level keys into this format, then loads every key into the arrays. Callers pass 1-based
 * world and level numbers, and SetLevelStats only ever raises a stored value.
 */
using UnityEngine;

namespace RENLEZA
{
    public static class LevelStats
    {
        public delegate void levelStatsUpdated();

        public static event levelStatsUpdated OnLevelStatsUpdated;

        /// <summary>
        /// The array sizes and load loops follow these counts, so a world or level beyond them is
        /// neither loaded nor stored.
        /// </summary>
        public const int WORLDS_COUNT = 1;
        public const int LEVELS_COUNT = 50;

        // 0 - Сампания, 1 - Выживание
        public enum LevelType { Campaign, Survival };

        // [индекс_мира][индекс_уровня]

        static int[,] campaignStats;
        static int[,] survivalStats;

        static bool isInited;

        // Разово для каждого пользователя проводит конвертацию старых данных в новый формат хранения
        static LevelStats()
        {
            campaignStats = new int[WORLDS_COUNT, LEVELS_COUNT];
            survivalStats = new int[WORLDS_COUNT, LEVELS_COUNT];

            // Copies old per-level keys into the world_type_level format when Level0 is above zero;
            // Level0 is then cleared, so later starts keep the stars won since.
            if (PlayerPrefsPlus.GetInt("Level0") > 0)
            {
                for (int i = 0; i < LEVELS_COUNT; ++i)
                {
                    // Old key Level i becomes world 1, campaign, level i + 1, so Level0 goes to
                    // 1_1_1 and Level49 to 1_1_50.
                    int stars = PlayerPrefsPlus.GetInt("Level" + i, 0);
                    PlayerPrefsPlus.SetInt((1) + "_" + 1 + "_" + (i + 1), stars);
                }
                PlayerPrefsPlus.SetInt("Level0", 0);
            }

            if (!isInited)
                Init();
        }

        // Загружает в память данные из файла
        static void Init()
        {
            for (int world = 0; world < WORLDS_COUNT; ++world)
                for (int level = 0; level < LEVELS_COUNT; ++level)
                {
                    // Array index [0, 4] is loaded from key 1_1_5 for campaign and from 1_2_5 for
                    // survival.
                    campaignStats[world, level] = PlayerPrefsPlus.GetInt((world + 1) + "_" + 1 + "_" + (level + 1), 0);
                    survivalStats[world, level] = PlayerPrefsPlus.GetInt((world + 1) + "_" + 2 + "_" + (level + 1), 0);
                }
            isInited = true;
        }

        public static int GetLevelStats(int world, int level, LevelType levelType)
        {
            if (!isInited)
                Init();
            int result = 0;

            // Indexes are shifted to zero-based, so world 1, level 5 reads [0, 4].
            if (world <= 1 && level <= LEVELS_COUNT)
            {
                switch (levelType)
                {
                    case LevelType.Campaign:
                        result = campaignStats[world - 1, level - 1];
                        break;
                    case LevelType.Survival:
                        result = survivalStats[world - 1, level - 1];
                        break;
                }
            }

            return result;
        }

        public static void SetLevelStats(int world, int level, LevelType levelType, int stars)
        {
            switch (levelType)
            {
                case LevelType.Campaign:
                    // Lower or equal star counts are dropped, so a worse replay never overwrites a
                    // record.
                    if (campaignStats[world - 1, level - 1] < stars)
                    {
                        campaignStats[world - 1, level - 1] = stars;
                        PlayerPrefsPlus.SetInt(world + "_" + 1 + "_" + level, stars);
                    }
                    break;
                case LevelType.Survival:
                    if (survivalStats[world - 1, level - 1] < stars)
                    {
                        survivalStats[world - 1, level - 1] = stars;
                        PlayerPrefsPlus.SetInt(world + "_" + 2 + "_" + level, stars);
                    }
                    break;
            }

            // The event is raised on every call, even when nothing was stored.
            if (OnLevelStatsUpdated != null)
            {
                OnLevelStatsUpdated();
            }
        }
    }
}
