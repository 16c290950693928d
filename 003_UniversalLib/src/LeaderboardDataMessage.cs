/*
 * Leaderboard payload for the client: for each leaderboard type, the player's own row and the rows
 * around them. Both dictionaries are keyed by LeaderboardType, so a type with no data is simply
 * missing rather than stored as null. Each row gives name, score, table and global positions,
 * picture URL and ID.
 */
using System;
using System.Collections.Generic;

namespace UniversalLib
{
    /// <summary>
    /// Датаконтракт который содержит данные таблицы лидеров для клиентской игры.
    /// </summary>
    [Serializable]
    public class LeaderboardDataMessage
    {
        /// <summary>
        /// Информация по игрого
        /// </summary>
        public Dictionary<LeaderboardType, LeaderboardPlayerData> My = new Dictionary<LeaderboardType, LeaderboardPlayerData>();

        /// <summary>
        /// Список с пользователями, которые находятся рядом с игроком в таблице лидеров.
        /// </summary>
        public Dictionary<LeaderboardType, List<LeaderboardPlayerData>> LeaderbordNearer = new Dictionary<LeaderboardType, List<LeaderboardPlayerData>>();
    }


    /// <summary>
    /// One leaderboard row with no constructor or checks, so every field keeps its default (null or
    /// 0) until it is set.
    /// </summary>
    [Serializable]
    public class LeaderboardPlayerData
    {
        /// <summary>
        /// Имя пользователя
        /// </summary>
        public string Name;

        /// <summary>
        /// Очков у пользователя
        /// </summary>
        public long Score;

        /// <summary>
        /// Позиция в таблице лидеров
        /// </summary>
        public int Position;

        /// <summary>
        /// Глобальная позиция в таблицу лидеров
        /// </summary>
        public int RealPosition;

        /// <summary>
        /// УРЛ картинки юзера
        /// </summary>
        public string PictureURL;

        /// <summary>
        /// Ид юзера
        /// </summary>
        public long Id;
    }
}
