/*
 * Plain data record tying a user id and boss name to saved text.
 */
using System;

namespace Model.Event
{
    public class EVRecord
    {
        public string UserIdString { get; set; }
        public string BossName { get; set; }
        public string SaveData { get; set; }
        /// <summary>
        /// Defaults to local time at construction.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.Now;
    }
}
